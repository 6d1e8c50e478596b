/*
 * Sends a Boreal unit to the trading post of a shop it has reserved a product from, following a
 * flow field toward that post. Each exit settles the reservation. It is cancelled when the base
 * state transitions or the shop is no longer alive. It is bought when the post is reached or no
 * usable path exists. A dead shop leads to the full active decision, while a purchase leads to the
 * no-enemy choice.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitShoppingState : BaseBorealUnitNoTargetActiveState<IBorealUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        private readonly DefaultBorealUnitStateContext _context;
        private readonly DefaultBorealUnitStateFactory _factory;
        private readonly PathService _pathService;
        /// <summary>
        /// The shop whose product the factory reserved before building this state; its TradingPost
        /// is the path destination.
        /// </summary>
        private readonly IBorealShop _destinationShop;

        private TradingPostFlowField _path;
        private FlowFieldDirection _flowFieldDirection;

        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.GoingToShop;

        public bool HasPath => true;
        /// <summary>
        /// Returns the last sampled direction, which is set only once a path exists.
        /// </summary>
        public Vector3 Direction => _flowFieldDirection.MapDirection;

        public DefaultBorealUnitShoppingState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory, IBorealShop destinationShop)
            : base(context, factory)
        {
            _pathService = context.PathService;
            _context = context;
            _factory = factory;
            _destinationShop = destinationShop;

            // The direction is sampled only after a successful subscription, since UpdateDirection
            // reads _path.
            var canValidate = TryUpdatePath();

            if (canValidate)
            {
                UpdateDirection();
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out IDefaultBorealUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                // The reservation is released before leaving for a base-chosen state.
                _context.Entity.CancelReservedProduct();
                return true;
            }

            // Shop liveness is checked before the path, so a shop that is no longer alive never
            // receives a purchase.
            if (!_destinationShop.IsAlive)
            {
                _context.Entity.CancelReservedProduct();
                newState = _factory.GetActiveState();
                return true;
            }

            // Short-circuiting keeps _path non-null before IsEmpty is read; with no usable path,
            // the product is bought without arriving.
            if (!TryUpdatePath() || _path.IsEmpty)
            {
                _context.Entity.BuyReservedProduct();
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            // Arrival at the trading post's aim cell completes the purchase.
            if (_path.IsAimReached(Entity.Cell))
            {
                _context.Entity.BuyReservedProduct();
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();
            UpdateDirection();
        }

        private bool TryUpdatePath()
        {
            if (_path == null)
            {
                // Subscribes once, toward the shop's TradingPost; a failure leaves _path null so
                // the next check retries.
                _pathService.TradingPostFlowFieldObserver.TrySubscribe(_destinationShop.TradingPost, out _path, PathfindingMode.Boreal);
            }

            return _path != null;
        }

        private void UpdateDirection()
        {
            _flowFieldDirection = _path.GetMapVector(Entity.Cell);
        }
    }
}
