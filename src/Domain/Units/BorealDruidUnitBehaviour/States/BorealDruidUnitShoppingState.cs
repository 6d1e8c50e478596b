/*
 * Walks the druid to the trading post of the shop where it reserved a product, then buys the
 * product. The constructor subscribes to the trading post's flow field, and targeting ticks
 * refresh the direction from it. Each exit settles the reservation. Base transitions and a shop
 * that is no longer alive cancel it. Arrival, an empty field, or failing to get a field buys it,
 * and the factory's no-enemy choice follows.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitShoppingState : BaseBorealUnitNoTargetActiveState<BorealDruidUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateContext _context;
        private readonly BorealDruidUnitStateFactory _factory;
        private readonly PathService _pathService;
        /// <summary>
        /// The shop returned by the entity's TryReserveProduct in the factory.
        /// </summary>
        private readonly IBorealShop _destinationShop;

        private TradingPostFlowField _path;
        private FlowFieldDirection _flowFieldDirection;

        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.GoingToShop;
        public bool HasPath => true;
        public Vector3 Direction => _flowFieldDirection.MapDirection;

        public BorealDruidUnitShoppingState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory, IBorealShop destinationShop) : base(context, factory)
        {
            _pathService = context.PathService;
            _context = context;
            _factory = factory;
            _destinationShop = destinationShop;

            if (TryUpdatePath())
            {
                UpdateDirection();
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                _context.Entity.CancelReservedProduct();
                return true;
            }

            // A dead shop sends the unit through GetActiveState, so a target found meanwhile is
            // taken into account too.
            if (!_destinationShop.IsAlive)
            {
                _context.Entity.CancelReservedProduct();
                newState = _factory.GetActiveState();
                return true;
            }

            // The product is bought even without a usable field, so every exit from these checks
            // settles the reservation.
            if (!TryUpdatePath() || _path.IsEmpty)
            {
                _context.Entity.BuyReservedProduct();
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            // Arrival is decided by the field's IsAimReached for the unit's cell.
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

        /// <returns>true if there is a path available</returns>
        private bool TryUpdatePath()
        {
            // The trading post is read from the shop only on this first subscription; later calls
            // just report whether a field exists.
            if (_path == null)
            {
                _pathService.TradingPostFlowFieldObserver.TrySubscribe(_destinationShop.TradingPost, out _path, Pathfinding.FlowFields.PathfindingMode.Boreal);
            }

            return _path != null;
        }

        private void UpdateDirection()
        {
            _flowFieldDirection = _path.GetMapVector(Entity.Cell);
        }
    }
}
