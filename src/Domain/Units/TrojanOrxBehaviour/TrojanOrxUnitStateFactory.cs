/*
 * Creates every Trojan state from one shared context and passes itself to each state, so each
 * state can ask it for the next one. GetActiveState chooses between fighting, chasing and
 * approaching. The fighting state is the squad-spawning countdown, and no dead state is offered.
 */
using System;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.TrojanOrxBehaviour.States;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour
{
    public class TrojanOrxUnitStateFactory :
        IBaseStunnedStateFactory<ITrojanOrxUnitState>,
        IBaseAliveStateFactory<ITrojanOrxUnitState>,
        IBaseChasingTargetStateFactory<ITrojanOrxUnitState>,
        IBaseChasingStateFactory<ITrojanOrxUnitState>,
        IBaseActiveStateFactory<ITrojanOrxUnitState>,
        IBaseOrxNoPathStateFactory<ITrojanOrxUnitState>,
        IBaseNoPathStateFactory<ITrojanOrxUnitState>,
        IBaseChasingSquadStateFactory<ITrojanOrxUnitState>,
        IChasingSquadStateFactory<ITrojanOrxUnitState>,
        IBaseWaitingToResurrectStateFactory<ITrojanOrxUnitState>,
        IBaseOrxApproachingStateFactory<ITrojanOrxUnitState>
    {
        private readonly TrojanOrxUnitStateContext _context;

        public TrojanOrxUnitStateFactory(TrojanOrxUnitStateContext context)
        {
            _context = context;
        }

        public ITrojanOrxUnitState GetDeadState()
        {
            // This unit has no dead state; asking for one throws.
            throw new NotSupportedException();
        }

        public ITrojanOrxUnitState GetWaitingToResurrectState()
        {
            return new TrojanOrxWaitingToResurrectState(_context, this);
        }

        public ITrojanOrxUnitState GetStunnedState()
        {
            return new TrojanOrxStunnedState(_context, this);
        }


        public ITrojanOrxUnitState GetFightingState()
        {
            return new TrojanSpawningSquadState(_context); // стейт в котором он кастует
        }

        public ITrojanOrxUnitState GetStateOnNoEnemy()
        {
            // No enemy leads straight to approaching, without the target checks.
            return GetApproachingState();
        }

        public ITrojanOrxUnitState GetNoPathState()
        {
            return new TrojanOrxNoPathState(_context, this);
        }

        /// <summary>
        /// Losing a target and becoming alive both run the GetActiveState decision again.
        /// </summary>
        public ITrojanOrxUnitState GetNoTargetState()
        {
            return GetActiveState();
        }

        public ITrojanOrxUnitState GetAliveState()
        {
            return GetActiveState();
        }

        public ITrojanOrxUnitState GetActiveState()
        {
            // Example: with AttackRange 3, a distance of 2 picks the spawning state, while a
            // distance of exactly 3 picks chasing the target, because the test is strict.
            if (_context.Entity.Target != null)
            {
                var attackRange = _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);

                if (_context.Entity.Distance < attackRange)
                {
                    return GetFightingState();
                }

                return GetChasingTargetState();
            }
            
            // With no target but a target squad, the unit chases the squad; with neither, it
            // approaches.
            if (_context.Entity.TargetSquad != null)
            {
                return GetChasingSquadState();
            }

            return GetApproachingState();
        }

        public ITrojanOrxUnitState GetChasingSquadState()
        {
            return new TrojanChasingSquadState(_context, this);
        }

        public ITrojanOrxUnitState GetChasingTargetState()
        {
            return new TrojanOrxChasingTargetState(_context, this);
        }

        public ITrojanOrxUnitState GetApproachingState()
        {
            return new TrojanOrxApproachingState(_context, this);
        }
    }
}
