/*
 * Keeps a living unit stunned until the stun ends, then hands it to the factory's active state.
 * Transitions of the base alive state are checked first and take priority.
 */
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseStunnedState<TEntity, TState> : BaseAliveState<TEntity, TState>
        where TEntity : IAliveEntity where TState : class, IState
    {
        private readonly IBaseStunnedStateFactory<TState> _factory;

        protected BaseStunnedState(IBaseAliveStateContext<TEntity> context, IBaseStunnedStateFactory<TState> factory)
            : base(context, factory)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // The end of the stun is noticed only on a targeting tick, not on every update.
            if (!Entity.IsStunned)
            {
                newState = _factory.GetActiveState();
                return true;
            }

            return false;
        }
    }
}
