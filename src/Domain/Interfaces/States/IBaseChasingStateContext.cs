/*
 * Context for the chasing states of entities that hold a target: alive-state data, pathfinding and
 * the mission messenger.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Interfaces.States
{
    public interface IBaseChasingStateContext<out T> : IBaseAliveStateContext<T>, IStateContextWithPathService where T : IAliveEntity, IEntityWithTarget
    {
        MissionMessenger MissionMessenger { get; }
    }
}
