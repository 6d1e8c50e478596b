/*
 * Builds the druid's state objects and picks the one that fits the unit's current situation. Each
 * state gets the shared context and this factory, so a state picks its own next state by calling
 * back here, and every request constructs a new object. GetInitialState and GetAliveState lead
 * into GetActiveState, which first checks whether a target exists. With a target,
 * GetStateOnTargetFound picks fighting, healing, following or chasing by target type and range.
 * Without one, GetStateOnNoEnemy ranks relic delivery first, then shopping, then idling or walking
 * home.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States;
using System;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour
{
    /// <summary>
    /// One instance serves every factory interface the base states take, so a base state typed
    /// against a single interface still gets druid states back.
    /// </summary>
    public class BorealDruidUnitStateFactory
        : IBaseTargetActionStateFactory<IBorealDruidUnitState>
        , IBaseActiveStateFactory<IBorealDruidUnitState>
        , IBaseAliveStateFactory<IBorealDruidUnitState>
        , IBaseStunnedStateFactory<IBorealDruidUnitState>
        , IBaseDeadStateFactory<IBorealDruidUnitState>
        , IBaseNoPathStateFactory<IBorealDruidUnitState>
        , IBaseChasingSquadStateFactory<IBorealDruidUnitState>
        , IBaseChasingStateFactory<IBorealDruidUnitState>
        , IChasingSquadStateFactory<IBorealDruidUnitState>
        , IBaseChasingTargetStateFactory<IBorealDruidUnitState>
        , IBaseWaitingToResurrectStateFactory<IBorealDruidUnitState>
        , IBaseBorealUnitStateFactory<IBorealDruidUnitState>
    {
        private readonly BorealDruidUnitStateContext _context;

        public BorealDruidUnitStateFactory(BorealDruidUnitStateContext context)
        {
            _context = context;
        }

        #region IBaseCampUnitStateFactory

        /// <summary>
        /// A dead entity starts dead. Anything else goes through GetAliveState, which can still
        /// yield the stunned state.
        /// </summary>
        public IBorealDruidUnitState GetInitialState() => _context.Entity.AliveState == AliveState.Dead ? GetDeadState() : GetAliveState();
        public IBorealDruidUnitState GetDeadState() => new BorealDruidUnitDeadState(_context, this);
        public IBorealDruidUnitState GetWaitingToResurrectState() => new BorealDruidUnitWaitingToResurrectState(_context, this);
        public IBorealDruidUnitState GetStunnedState() => new BorealDruidUnitStunnedState(_context, this);
        public IBorealDruidUnitState GetFightingState() => new BorealDruidUnitFightingState(_context, this);

        /// <summary>
        /// The order of checks matters. A carried relic wins over shopping, so TryReserveProduct is
        /// only attempted when no relic is carried. A successful reservation hands its shop to the
        /// shopping state, which later buys or cancels the product.
        /// </summary>
        public IBorealDruidUnitState GetStateOnNoEnemy()
        {
            if (_context.Entity.CarriedRelicWonder != null)
            {
                return new BorealDruidUnitRelicDeliveryState(_context, this, _context.Entity.ReservedRelicSlot);
            }

            if (_context.Entity.TryReserveProduct(out var destinationShop))
            {
                return GetShoppingState(destinationShop);
            }

            //It's the default behaviour if there are no enemies, so work should have been done before due to the distance.
            if (_context.Entity.Cell == _context.Entity.OrderedPosition)
            {
                return new BorealDruidUnitIdleState(_context, this);
            }

            return new BorealDruidUnitGoingHomeState(_context, this);
        }

        public IBorealDruidUnitState GetNoPathState() => new BorealDruidUnitNoPathState(_context, this);

        /// <summary>
        /// Losing the target and leaving action range both rerun the full choice in GetActiveState
        /// rather than going to a fixed state.
        /// </summary>
        public IBorealDruidUnitState GetNoTargetState() => GetActiveState();
        public IBorealDruidUnitState GetOutOfActionRangeState() => GetActiveState();
        public IBorealDruidUnitState GetActiveState()
        {
            if (_context.Entity.Target != null)
            {
                return GetStateOnTargetFound();
            }

            return GetStateOnNoEnemy();
        }

        public IBorealDruidUnitState GetGoingHomeState() => new BorealDruidUnitGoingHomeState(_context, this);
        public IBorealDruidUnitState GetAliveState() => _context.Entity.IsStunned ? GetStunnedState() : GetActiveState();
        public IBorealDruidUnitState GetIdleState() => new BorealDruidUnitIdleState(_context, this);

        /// <summary>
        /// The checks run in order. Attack and Heal targets go to their action states only inside
        /// attack range. A Follow target goes to following at any distance. Everything else,
        /// including out-of-range attack or heal targets and collectables, ends up chasing.
        /// Example: a Heal target inside attack range leads to
        /// GetHealingStateBasedOnHealFollowRange, and the same target out of range yields the
        /// chasing-target state.
        /// </summary>
        public IBorealDruidUnitState GetStateOnTargetFound()
        {
            if (_context.Entity.TargetType == TargetType.Attack && _context.Entity.HasTargetInAttackRange())
            {
                return GetFightingState();
            }

            if (_context.Entity.TargetType == TargetType.Heal && _context.Entity.HasTargetInAttackRange())
            {
                return GetHealingStateBasedOnHealFollowRange();
            }

            if(_context.Entity.TargetType == TargetType.Follow)
            {
                return GetFollowingState();
            }

            return GetChasingTargetState();
        }

        public IBorealDruidUnitState GetShoppingState(IBorealShop shop) => new BorealDruidUnitShoppingState(_context, this, shop);

        #endregion IBaseCampUnitStateFactory

        #region IChasingSquadStateFactory

        /// <summary>
        /// The druid has no squad-chasing state, so any caller reaching this gets a
        /// NotSupportedException.
        /// </summary>
        public IBorealDruidUnitState GetChasingSquadState()
        {
            throw new NotSupportedException();
        }

        #endregion IChasingSquadStateFactory

        #region IChasingTargetStateFactory

        public IBorealDruidUnitState GetChasingTargetState() => new BorealDruidUnitChasingTargetState(_context, this);

        /// <summary>
        /// Inside heal follow range the druid heals in place; otherwise it heals while moving along
        /// the target's flow field.
        /// </summary>
        public IBorealDruidUnitState GetHealingStateBasedOnHealFollowRange() => _context.Entity.TargetIsInHealFollowRange()
            ? GetHealingState()
            : GetChasingAndHealingState();

        /// <summary>
        /// customTimeToNextStrike lets a switch between the two healing states carry the remaining
        /// strike timer over; with null the base healing state keeps its own starting timer.
        /// </summary>
        public IBorealDruidUnitState GetHealingState(float? customTimeToNextStrike = null) => new BorealDruidUnitHealingState(_context, this, customTimeToNextStrike);
        public IBorealDruidUnitState GetChasingAndHealingState(float? customTimeToNextStrike = null) => new BorealDruidUnitChasingAndHealingState(_context, this, customTimeToNextStrike);

        #endregion IChasingTargetStateFactory

        public IBorealDruidUnitState GetCollectingTreasureState() => new BorealDruidUnitCollectingWonderState(_context, this);

        /// <summary>
        /// Private, so the only path here shown is a Follow target in GetStateOnTargetFound.
        /// </summary>
        private IBorealDruidUnitState GetFollowingState() => new BorealDruidFollowingTargetState(_context, this);
    }
}
