/*
 * Picks and builds default warrior states, and each one is created new with the shared context and
 * this factory. Decisions read the camp unit at call time. A dead unit starts dead and a stunned
 * unit is stunned. A unit with a target or squad fights or chases. A unit with neither stays idle
 * at its ordered position or walks back to it. No-target and out-of-range requests fall back to
 * the same active-state choice.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.DefaultWarriorBehaviour.States;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour
{
    public class DefaultWarriorStateFactory : IBaseTargetActionStateFactory<IDefaultWarriorState>, IBaseNoPathStateFactory<IDefaultWarriorState>, IBaseChasingTargetStateFactory<IDefaultWarriorState>, IBaseDeadStateFactory<IDefaultWarriorState>, IBaseStunnedStateFactory<IDefaultWarriorState>, IBaseWaitingToResurrectStateFactory<IDefaultWarriorState>
    {
        private readonly DefaultWarriorStateContext _context;


        public DefaultWarriorStateFactory(DefaultWarriorStateContext context)
        {
            _context = context;
        }


        public IDefaultWarriorState GetInitialState()
        {
            // Only a dead unit starts in the dead state. Any other alive state goes through
            // GetAliveState, which checks stun and then targets.
            return _context.Entity.AliveState == AliveState.Dead ? GetDeadState() : GetAliveState();
        }

        public IDefaultWarriorState GetDeadState()
        {
            return new DefaultWarriorDeadState(_context, this);
        }

        public IDefaultWarriorState GetWaitingToResurrectState()
        {
            return new DefaultWarriorWaitingToResurrectState(_context, this);
        }

        public IDefaultWarriorState GetStunnedState()
        {
            return new DefaultWarriorStunnedState(_context, this);
        }

        public IDefaultWarriorState GetFightingState()
        {
            return new DefaultWarriorFightingState(_context, this);
        }

        public IDefaultWarriorState GetStateOnNoEnemy()
        {
            // The unit idles only when its cell equals its ordered position exactly; otherwise it
            // heads home.
            if (_context.Entity.Cell == _context.Entity.OrderedPosition)
            {
                return new DefaultWarriorIdleState(_context, this);
            }
            return new DefaultWarriorGoingHomeState(_context, this);
        }

        public IDefaultWarriorState GetNoPathState()
        {
            return new DefaultWarriorNoPathState(_context, this);
        }

        public IDefaultWarriorState GetNoTargetState()
        {
            // Losing a target re-runs the full active choice, so a remaining squad still leads to
            // chasing rather than idling.
            return GetActiveState();
        }

        public IDefaultWarriorState GetOutOfActionRangeState()
        {
            return GetActiveState();
        }

        public IDefaultWarriorState GetActiveState()
        {
            // Either a single target or a target squad counts as an enemy.
            return _context.Entity.Target != null || _context.Entity.TargetSquad != null
                ? GetStateOnAttackTargetOrSquadFound()
                : GetStateOnNoEnemy();
        }

        public IDefaultWarriorState GetGoingHomeState()
        {
            return new DefaultWarriorGoingHomeState(_context, this);
        }

        public IDefaultWarriorState GetAliveState()
        {
            // A stun takes priority over any target.
            return _context.Entity.IsStunned ? GetStunnedState() : GetActiveState();
        }

        public IDefaultWarriorState GetIdleState()
        {
            return new DefaultWarriorIdleState(_context, this);
        }

        public IDefaultWarriorState GetStateOnAttackTargetOrSquadFound()
        {
            // A single target is preferred over a squad. The unit fights only when strictly inside
            // AttackRange: with a range of 2, a distance of 1.9 fights and a distance of 2 chases.
            // Without a target only a squad remains, so the unit chases the squad.
            if (_context.Entity.Target != null)
            {
                float fightRange = _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
                if (_context.Entity.Distance < fightRange)
                {
                    return new DefaultWarriorFightingState(_context, this);
                }
                return GetChasingTargetState();
            }
            return GetChasingSquadState();
        }

        public IDefaultWarriorState GetChasingSquadState()
        {
            return new DefaultWarriorChasingSquadState(_context, this);
        }

        public IDefaultWarriorState GetChasingTargetState()
        {
            return new DefaultWarriorChasingTargetState(_context, this);
        }
    }
}
