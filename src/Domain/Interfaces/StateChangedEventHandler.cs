/*
 * Handler signature carrying a ready-state flag and the new quest state.
 */
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public delegate void StateChangedEventHandler(bool hasReadyState, QuestState newState);
}
