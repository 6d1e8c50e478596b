/*
 * Picks and builds the next behaviour state for a default Boreal unit from the unit's current
 * facts. Every Get method creates a new state bound to the shared context and to this factory, and
 * states call back into it to choose their successors. The decision chain runs from initial to
 * dead or alive, then from alive to stunned or active. Active then leads to target found (fight,
 * collect or chase) or no enemy (deliver relic, shop, idle or go home). The order of checks in
 * each method sets the priority between states.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour
{
    public class DefaultBorealUnitStateFactory : IBaseTargetActionStateFactory<IDefaultBorealUnitState>, IBaseActiveStateFactory<IDefaultBorealUnitState>, IBaseAliveStateFactory<IDefaultBorealUnitState>, IBaseStunnedStateFactory<IDefaultBorealUnitState>, IBaseDeadStateFactory<IDefaultBorealUnitState>, IBaseNoPathStateFactory<IDefaultBorealUnitState>, IBaseChasingSquadStateFactory<IDefaultBorealUnitState>, IBaseChasingStateFactory<IDefaultBorealUnitState>, IChasingSquadStateFactory<IDefaultBorealUnitState>, IBaseChasingTargetStateFactory<IDefaultBorealUnitState>, IBaseWaitingToResurrectStateFactory<IDefaultBorealUnitState>, IBaseBorealUnitStateFactory<IDefaultBorealUnitState>
    {
        /// <summary>
        /// Shared context; every state created here receives this same instance.
        /// </summary>
        private readonly DefaultBorealUnitStateContext _context;

        public DefaultBorealUnitStateFactory(DefaultBorealUnitStateContext context)
        {
            _context = context;
        }

        public IDefaultBorealUnitState GetInitialState()
        {
            // Only a unit already marked dead starts in the dead state; any other alive state goes
            // through the stun and target checks.
            if (_context.Entity.AliveState == AliveState.Dead)
            {
                return GetDeadState();
            }

            return GetAliveState();
        }

        public IDefaultBorealUnitState GetDeadState()
            => new DefaultBorealUnitDeadState(_context, this);

        public IDefaultBorealUnitState GetWaitingToResurrectState()
            => new DefaultBorealUnitWaitingToResurrectState(_context, this);

        public IDefaultBorealUnitState GetStunnedState()
            => new DefaultBorealUnitStunnedState(_context, this);

        public IDefaultBorealUnitState GetFightingState()
            => new DefaultBorealUnitFightingState(_context, this);

        /// <summary>
        /// With no target, priority is a carried relic first, then a product reservation, then
        /// idling on the ordered cell, else going home. TryReserveProduct is reached only when no
        /// relic is carried.
        /// </summary>
        public IDefaultBorealUnitState GetStateOnNoEnemy()
        {
            if (_context.Entity.CarriedRelicWonder != null)
            {
                // The unit's reserved relic slot becomes the delivery destination.
                return new DefaultBorealUnitRelicDeliveryState(_context, this, _context.Entity.ReservedRelicSlot);
            }

            // A successful reservation yields the shop; the shopping state later buys or cancels
            // that reservation.
            if (_context.Entity.TryReserveProduct(out IBorealShop shop))
            {
                return GetShoppingState(shop);
            }

            if (_context.Entity.Cell == _context.Entity.OrderedPosition)
            {
                return new DefaultBorealUnitIdleState(_context, this);
            }

            return new DefaultBorealUnitGoingHomeState(_context, this);
        }

        public IDefaultBorealUnitState GetNoPathState()
            => new DefaultBorealUnitNoPathState(_context, this);

        /// <summary>
        /// Losing the target re-runs the whole active decision instead of returning a fixed state.
        /// </summary>
        public IDefaultBorealUnitState GetNoTargetState()
            => GetActiveState();

        /// <summary>
        /// Leaving action range is handled the same way as losing the target.
        /// </summary>
        public IDefaultBorealUnitState GetOutOfActionRangeState()
            => GetActiveState();

        public IDefaultBorealUnitState GetActiveState()
        {
            // Any target takes precedence over relic delivery, shopping and going home.
            if (_context.Entity.Target != null)
            {
                return GetStateOnTargetFound();
            }

            return GetStateOnNoEnemy();
        }

        public IDefaultBorealUnitState GetGoingHomeState()
            => new DefaultBorealUnitGoingHomeState(_context, this);

        public IDefaultBorealUnitState GetAliveState()
        {
            // The stun check comes first, so a stunned unit cannot go straight into fighting,
            // collecting or chasing.
            if (_context.Entity.IsStunned)
            {
                return GetStunnedState();
            }

            return GetActiveState();
        }

        public IDefaultBorealUnitState GetIdleState()
            => new DefaultBorealUnitIdleState(_context, this);

        public IDefaultBorealUnitState GetStateOnTargetFound()
        {
            // Attack targets lead to fighting only when in attack range. Collectables lead to
            // collecting only when Distance is strictly below Constants.BorealCollectingRange.
            // Everything else, including an out-of-range attack target, is chased.
            if (_context.Entity.TargetType == TargetType.Attack && _context.Entity.HasTargetInAttackRange())
            {
                return GetFightingState();
            }

            if (_context.Entity.TargetType == TargetType.Collectable && _context.Entity.Distance < Constants.BorealCollectingRange)
            {
                return GetCollectingTreasureState();
            }

            return GetChasingTargetState();
        }

        public IDefaultBorealUnitState GetShoppingState(IBorealShop shop)
            => new DefaultBorealUnitShoppingState(_context, this, shop);

        /// <summary>
        /// Default Boreal units have no squad-chasing state, so this interface member throws
        /// NotSupportedException whenever it is called.
        /// </summary>
        public IDefaultBorealUnitState GetChasingSquadState()
            => throw new System.NotSupportedException();

        public IDefaultBorealUnitState GetChasingTargetState()
            => new DefaultBorealUnitChasingTargetState(_context, this);

        public IDefaultBorealUnitState GetCollectingTreasureState()
            => new DefaultBorealUnitCollectingWonderState(_context, this);
    }
}
