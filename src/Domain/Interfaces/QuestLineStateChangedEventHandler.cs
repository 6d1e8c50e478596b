/*
 * Handler signature that receives the new quest keeper state.
 */
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public delegate void QuestLineStateChangedEventHandler(QuestKeeperState newState);
}
