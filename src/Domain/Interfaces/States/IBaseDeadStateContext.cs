/*
 * Dead-state context; unlike the alive context, it offers the mission messenger but no attribute
 * block.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Interfaces.States
{
    public interface IBaseDeadStateContext<out T> where T : IAliveEntity
    {
        T Entity { get; }
        IStateBlock StateBlock { get; }
        MissionMessenger MissionMessenger { get; }
    }
}
