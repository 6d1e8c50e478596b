/*
 * Creates tower states on request, choosing each one from the tower's current conditions.
 * GetAliveState makes the main decision: deactivated if attacks are blocked, idle if no target is
 * in attack range, and fighting otherwise. Ray towers fight with the emitting state and all others
 * with the shooting state. Every call returns a new state instance sharing the one context, and
 * the resurrect and stunned states always throw.
 */
using System;
using Orx.Core.Domain.Buildings.TowerBuilding.States;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buildings.TowerBuilding
{
    public class TowerStateFactory : IBaseTargetActionStateFactory<ITowerState>, IBaseDeadStateFactory<ITowerState>
    {
        private readonly TowerStateContext _context;

        public TowerStateFactory(TowerStateContext context)
        {
            _context = context;
        }
        // General states

        public ITowerState GetInitialState()
        {
            return GetAliveState();
        }

        public ITowerState GetDeadState()
        {
            return new TowerDeadState(_context, this);
        }

        public ITowerState GetWaitingToResurrectState()
        {
            throw new NotSupportedException();
        }

        public ITowerState GetStunnedState()
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// If current damage exceeds the cached value, for example 15 against 10, the result is the
        /// ray cooling state; otherwise the alive evaluation runs.
        /// </summary>
        public ITowerState GetOutOfActionRangeState()
        {
            if (_context.Entity.GetIncreasedDamageAmount() > 0)
            {
                return new TowerRayCoolingState(_context, this);
            }

            return GetAliveState();
        }

        public ITowerState GetAliveState()
        {
            // The attack-block check comes before the target check, so a blocked tower with a
            // target in range still becomes deactivated.
            if (_context.Entity.IsAttackBlocked)
            {
                return GetDeactivatedState();
            }

            if (!_context.TargetScanBlock.HasTargetInAttackRange())
            {
                return new TowerIdleState(_context, this);
            }

            return GetFightingState();
        }

        public ITowerState GetFightingState()
        {
            if (_context.Entity.DamageType == DamageType.Ray)
            {
                return new TowerRayEmittingState(_context, this);
            }
            return new TowerShootingState(_context, this);
        }

        public ITowerState GetDeactivatedState()
        {
            return new TowerDeactivatedState(_context, this);
        }
    }
}
