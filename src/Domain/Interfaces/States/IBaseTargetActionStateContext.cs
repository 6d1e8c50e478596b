/*
 * Context for states that act on a target: alive-state data plus the target observer and the
 * mission messenger.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Interfaces.States
{
    public interface IBaseTargetActionStateContext<out T> : IBaseAliveStateContext<T> where T : IAliveEntity, IEntityWithTarget
    {
        ITargetObserver TargetObserver { get; }
        MissionMessenger MissionMessenger { get; }
    }
}
