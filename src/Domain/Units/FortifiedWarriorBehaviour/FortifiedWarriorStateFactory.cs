/*
 * Decides which fortified warrior state comes next and builds it. Each new state gets the shared
 * context and this factory, so it can request its own successor. The choice runs downward: dead or
 * alive, then stunned or active, then away from or at the ordered position. At that position it
 * goes by target distance and then by time of day. The getters for dead, waiting-to-resurrect,
 * going-home and stunned build a fresh state with no checks.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour
{
    public class FortifiedWarriorStateFactory :
        IBaseDeadStateFactory<IFortifiedWarriorState>,
        IBaseStunnedStateFactory<IFortifiedWarriorState>,
        IBaseAliveStateFactory<IFortifiedWarriorState>,
        IBaseTargetActionStateFactory<IFortifiedWarriorState>,
        IBaseActiveStateFactory<IFortifiedWarriorState>,
        IBaseWaitingToResurrectStateFactory<IFortifiedWarriorState>
    {
        private readonly FortifiedWarriorStateContext _context;

        public FortifiedWarriorStateFactory(FortifiedWarriorStateContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The states also call this to re-evaluate from the top after a condition changes, because
        /// it repeats every check in order.
        /// </summary>
        public IFortifiedWarriorState GetInitialState()
        {
            if (_context.Entity.AliveState == AliveState.Dead)
            {
                return GetDeadState();
            }
            
            return GetAliveState();
        }
        
        public IFortifiedWarriorState GetAliveState()
        {
            if (_context.Entity.IsStunned)
            {
                return GetStunnedState();
            }

            return GetActiveState();
        }

        public IFortifiedWarriorState GetDeadState()
        {
            return new FortifiedWarriorDeadState(_context, this);
        }

        public IFortifiedWarriorState GetWaitingToResurrectState()
        {
            return new FortifiedWarriorWaitingToResurrectState(_context, this);
        }

        /// <summary>
        /// A unit off its ordered cell walks back before any target or night check runs, so this
        /// factory ignores targets until the unit is home.
        /// </summary>
        public IFortifiedWarriorState GetActiveState()
        {
            if (_context.Entity.Cell != _context.Entity.OrderedPosition)
            {
                return GetGoingHomeState();
            }
            return GetOrderedPositionState();
        }
        
        public IFortifiedWarriorState GetGoingHomeState()
        {
            return new FortifiedWarriorGoingHome(_context, this);
        }

        /// <summary>
        /// The priority is fighting when the target is in attack range, then aiming when it is only
        /// within aggro range, then preparing at night, else idle. Example with AgrRange 8: a
        /// target at distance 5 outside attack range gives aiming. At distance 9 the target is
        /// ignored and the night check decides.
        /// </summary>
        public IFortifiedWarriorState GetOrderedPositionState()
        {
            if (_context.Entity.Target != null)
            {
                if (_context.Entity.HasTargetInAttackRange())
                {
                    return new FortifiedWarriorFightingState(_context, this);
                }

                if (_context.Entity.Distance < _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AgrRange))
                {
                    return new FortifiedWarriorAimingState(_context, this);
                }
            }
            
            if (_context.DayNightService.IsNight)
            {
                return new FortifiedWarriorPreparingState(_context, this);
            }

            return new FortifiedWarriorIdleState(_context, this);
        }
        
        public IFortifiedWarriorState GetStunnedState()
        {
            return new FortifiedWarriorStunnedState(_context, this);
        }

        /// <summary>
        /// Leaving action range restarts the full decision, so there is no dedicated state for it.
        /// </summary>
        public IFortifiedWarriorState GetOutOfActionRangeState()
        {
            return GetInitialState();
        }
    }
}
