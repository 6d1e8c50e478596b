/*
 * Gives orxes a way out of the no-path state. After the base checks for death, fighting and
 * chasing, it probes the cell flow field toward Constants.DefaultOrxTargetLocation in
 * ApproachingOrx mode. When a field can be subscribed, the probe is released and the unit moves to
 * the approaching state. Otherwise the base timer toward a dispose request keeps running.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseOrxNoPathState<TEntity, TState> : BaseNoPathState<TEntity, TState>
        where TEntity : IAliveEntity, IPathTarget, IMovingEntity, IEntityWithTarget, IUnit
        where TState : class, IState
    {
        private readonly IBaseOrxNoPathStateFactory<TState> _factory;
        private readonly PathService _pathService;

        protected BaseOrxNoPathState(IBaseChasingStateContext<TEntity> context, IBaseOrxNoPathStateFactory<TState> factory) : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            if(_pathService.CellFlowFieldObserver.TrySubscribe(Constants.DefaultOrxTargetLocation, out _, PathfindingMode.ApproachingOrx))
            {
                // Released at once, so this state holds no subscription.
                _pathService.CellFlowFieldObserver.Unsubscribe(Constants.DefaultOrxTargetLocation);
                newState = _factory.GetApproachingState();
                return true;
            }

            return false;
        }
    }
}
