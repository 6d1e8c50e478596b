/*
 * Adds a stun check to the targeting-tick transitions of a living unit: once the base alive-state
 * rules decline to switch, a stunned entity is sent to the factory's stunned state.
 */
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseActiveState<TEntity, TState> : BaseAliveState<TEntity, TState>
        where TEntity : IAliveEntity where TState : class, IState
    {
        private readonly IBaseActiveStateFactory<TState> _factory;

        protected BaseActiveState(IBaseAliveStateContext<TEntity> context, IBaseActiveStateFactory<TState> factory)
            : base(context, factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The base rules run first, so their transitions win over stun. This returns true with the
        /// stunned state only when none of them fired and the entity is stunned.
        /// </summary>
        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            if (Entity.IsStunned)
            {
                newState = _factory.GetStunnedState();
                return true;
            }

            return false;
        }
    }
}
