/*
 * Base for warrior states that have no enemy, such as going home and idle. On each targeting tick
 * it leaves the state as soon as a target or squad appears.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public abstract class BaseDefaultWarriorNoTargetActiveState : BaseActiveState<ICampUnit, IDefaultWarriorState>
    {
        private readonly DefaultWarriorStateContext _context;
        private readonly DefaultWarriorStateFactory _factory;


        protected BaseDefaultWarriorNoTargetActiveState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory)
            : base(context, factory)
        {
            _context = context;
            _factory = factory;
        }


        protected override bool TryChangeStateOnTargetingTick(out IDefaultWarriorState newState)
        {
            // The base check runs first and wins. Only if the base keeps the state does a newly
            // found target or squad switch to fighting or chasing through the factory.
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            if (_context.Entity.Target != null || _context.Entity.TargetSquad != null)
            {
                newState = _factory.GetStateOnAttackTargetOrSquadFound();
                return true;
            }

            return false;
        }
    }
}
