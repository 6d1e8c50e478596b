/*
 * Creates the states of the demolisher unit and serves the many state-factory interfaces through
 * which the base states request their successors. Each new state gets the shared context and this
 * factory. Several requests are redirected: alive and no-target both go through GetActiveState,
 * which chooses chasing a target, chasing a squad or approaching from what the entity currently
 * has, and no-enemy leads to approaching.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.DemolisherOrxBehaviour;
using Orx.Core.DemolisherOrxBehaviour.States;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.DemolisherOrxBehaviour.States;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public class DemolisherOrxUnitStateFactory :
        IBaseStunnedStateFactory<IDemolisherOrxUnitState>,
        IBaseAliveStateFactory<IDemolisherOrxUnitState>,
        IBaseChasingTargetStateFactory<IDemolisherOrxUnitState>,
        IBaseChasingStateFactory<IDemolisherOrxUnitState>,
        IBaseActiveStateFactory<IDemolisherOrxUnitState>,
        IBaseOrxNoPathStateFactory<IDemolisherOrxUnitState>,
        IBaseNoPathStateFactory<IDemolisherOrxUnitState>,
        IBaseChasingSquadStateFactory<IDemolisherOrxUnitState>,
        IChasingSquadStateFactory<IDemolisherOrxUnitState>,
        IBaseWaitingToResurrectStateFactory<IDemolisherOrxUnitState>,
        IBaseOrxApproachingStateFactory<IDemolisherOrxUnitState>
    {
        private readonly DemolisherOrxUnitStateContext _context;

        public DemolisherOrxUnitStateFactory(DemolisherOrxUnitStateContext context)
        {
            _context = context;
        }

        /// <summary>
        /// No dead state is built here; requesting one throws NotSupportedException.
        /// </summary>
        public IDemolisherOrxUnitState GetDeadState()
        {
            throw new NotSupportedException();
        }

        public IDemolisherOrxUnitState GetWaitingToResurrectState()
        {
            return new DemolisherOrxWaitingToResurrectState(_context, this);
        }

        public IDemolisherOrxUnitState GetStunnedState()
        {
            return new DemolisherOrxStunnedState(_context, this);
        }

        /// <summary>
        /// Returns the chasing-target state, so a base state that asks for fighting hands control
        /// to chasing the target.
        /// </summary>
        public IDemolisherOrxUnitState GetFightingState()
        {
            return new DemolisherOrxChasingTargetState(_context, this);
        }

        public IDemolisherOrxUnitState GetStateOnNoEnemy()
        {
            return GetApproachingState();
        }

        public IDemolisherOrxUnitState GetNoPathState()
        {
            return new DemolisherOrxNoPathState(_context, this);
        }

        public IDemolisherOrxUnitState GetNoTargetState()
        {
            return GetActiveState();
        }

        public IDemolisherOrxUnitState GetAliveState()
        {
            return GetActiveState();
        }

        /// <summary>
        /// A single target beats a target squad, and with neither the unit approaches. For example,
        /// an entity with both Target and TargetSquad set gets the chasing-target state.
        /// </summary>
        public IDemolisherOrxUnitState GetActiveState()
        {
            if (_context.Entity.Target != null)
            {
                return GetChasingTargetState();
            }

            if (_context.Entity.TargetSquad != null)
            {
                return GetChasingSquadState();
            }

            return GetApproachingState();
        }
        
        public IDemolisherOrxUnitState GetChasingSquadState()
        {
            return new DemolisherChasingSquadState(_context, this);
        }

        public IDemolisherOrxUnitState GetChasingTargetState()
        {
            return new DemolisherOrxChasingTargetState(_context, this);
        }

        public IDemolisherOrxUnitState GetApproachingState()
        {
            return new DemolisherOrxApproachingState(_context, this);
        }
    }
}
