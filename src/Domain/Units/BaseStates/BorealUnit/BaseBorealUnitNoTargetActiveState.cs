/*
 * Idle active state for a boreal unit. Once the base active rules, including stun, decline to
 * switch, having either a single target or a target squad moves the unit to the factory's
 * target-found state.
 */
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.BaseStates.BorealUnit
{
    public abstract class BaseBorealUnitNoTargetActiveState<TEntity, TState> : BaseActiveState<TEntity, TState>
        where TEntity : IBorealUnit where TState : class, IState
    {
        private readonly IBaseBorealUnitStateContext<TEntity> _context;
        private readonly IBaseBorealUnitStateFactory<TState> _factory;

        protected BaseBorealUnitNoTargetActiveState(IBaseBorealUnitStateContext<TEntity> context, IBaseBorealUnitStateFactory<TState> factory)
            : base(context, factory)
        {
            _context = context;
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Either kind of target is enough. The factory's GetStateOnTargetFound chooses what
            // follows.
            if (_context.Entity.Target != null || _context.Entity.TargetSquad != null)
            {
                newState = _factory.GetStateOnTargetFound();
                return true;
            }
            
            return false;
        }
    }
}
