/*
 * Lets a warrior leave the no-path state when it has nothing to fight. When the base checks for
 * death, fighting and chasing find no change, a unit with neither a target nor a target squad goes
 * to the factory's state for no enemy.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseWarriorNoPathState<TEntity, TState> : BaseNoPathState<TEntity, TState>
        where TEntity : IAliveEntity, IPathTarget, IMovingEntity, IEntityWithTarget, IUnit
        where TState : class, IState
    {
        private readonly IBaseNoPathStateFactory<TState> _factory;

        protected BaseWarriorNoPathState(IBaseChasingStateContext<TEntity> context, IBaseNoPathStateFactory<TState> factory) : base(context, factory)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Checked after the base, so a target or squad whose field can be subscribed takes
            // precedence.
            if (Entity.Target == null && Entity.TargetSquad == null)
            {
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            return false;
        }
    }
}
