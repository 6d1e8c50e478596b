/*
 * Builds the states of a default orx unit. Each call returns a new state object that holds the
 * shared context and this factory, so a state asks the same factory for its next state.
 * GetActiveState makes the main choice, and the no-target, alive and out-of-range lookups all go
 * through it.
 */
using System;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.DefaultOrx.States;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public class DefaultOrxUnitStateFactory : IBaseTargetActionStateFactory<IDefaultOrxUnitState>, IBaseOrxApproachingStateFactory<IDefaultOrxUnitState>, IBaseChasingTargetStateFactory<IDefaultOrxUnitState>, IBaseOrxNoPathStateFactory<IDefaultOrxUnitState>, IBaseStunnedStateFactory<IDefaultOrxUnitState>, IBaseWaitingToResurrectStateFactory<IDefaultOrxUnitState>
    {
        private readonly DefaultOrxUnitStateContext _context;

        public DefaultOrxUnitStateFactory(DefaultOrxUnitStateContext context)
        {
            _context = context;
        }

        /// <summary>
        /// A dead state is not supported for this unit; asking for one throws.
        /// </summary>
        public IDefaultOrxUnitState GetDeadState()
        {
            throw new NotSupportedException();
        }

        public IDefaultOrxUnitState GetWaitingToResurrectState()
        {
            return new DefaultOrxWaitingToResurrectState(_context, this);
        }

        public IDefaultOrxUnitState GetStunnedState()
        {
            return new DefaultOrxStunnedState(_context, this);
        }

        public IDefaultOrxUnitState GetFightingState()
        {
            return new DefaultOrxFightingState(_context, this);
        }

        /// <summary>
        /// Losing the enemy always leads back to approaching, without checking the target or squad.
        /// </summary>
        public IDefaultOrxUnitState GetStateOnNoEnemy()
        {
            return GetApproachingState();
        }

        public IDefaultOrxUnitState GetNoPathState()
        {
            return new DefaultOrxNoPathState(_context, this);
        }

        public IDefaultOrxUnitState GetNoTargetState()
        {
            return GetActiveState();
        }

        public IDefaultOrxUnitState GetAliveState()
        {
            return GetActiveState();
        }

        /// <summary>
        /// The checks run in priority order: a target comes first, then a target squad, and
        /// approaching is the fallback.
        /// </summary>
        public IDefaultOrxUnitState GetActiveState()
        {
            if (_context.Entity.Target != null)
            {
                var attackRange = _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
                // The comparison is strict. With AttackRange 2.5, a distance of 2.4 gives
                // fighting, but 2.5 gives chasing the target.
                if (_context.Entity.Distance < attackRange)
                {
                    return GetFightingState();
                }
                return GetChasingTargetState();
            }
            if (_context.Entity.TargetSquad != null)
            {
                return GetChasingSquadState();
            }
            return GetApproachingState();
        }

        public IDefaultOrxUnitState GetOutOfActionRangeState()
        {
            return GetActiveState();
        }

        public IDefaultOrxUnitState GetChasingSquadState()
        {
            return new DefaultOrxChasingSquadState(_context, this);
        }

        public IDefaultOrxUnitState GetChasingTargetState()
        {
            return new DefaultOrxChasingTargetState(_context, this);
        }

        public IDefaultOrxUnitState GetApproachingState()
        {
            return new DefaultOrxApproachingState(_context, this);
        }
    }
}
