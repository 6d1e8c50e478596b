/*
 * Walks the druid back to its ordered cell along a cell flow field, and switches to idle once the
 * unit's cell equals the ordered position. The subscription is tied to the cell saved in
 * _orderedPosition. Each targeting tick re-subscribes if the entity's ordered position has
 * changed, then refreshes the direction. The base class's transitions are checked before arrival.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitGoingHomeState : BaseBorealUnitShoppingAllowedState<BorealDruidUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateFactory _factory;
        private readonly PathService _pathService;

        private FlowFieldDirection _direction;
        private CellFlowField _path;

        /// <summary>
        /// The cell the current subscription was made for. It is compared with the entity's live
        /// ordered position to detect a new order.
        /// </summary>
        private Cell _orderedPosition;

        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.GoingHome;
        public bool HasPath => true;
        /// <summary>
        /// _direction stays null until a field has been read, so the property falls back to zero.
        /// </summary>
        public Vector3 Direction => _direction?.MapDirection ?? Vector3.zero;

        public BorealDruidUnitGoingHomeState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;
            UpdatePath();
            UpdateDirection();
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            if (Entity.Cell == Entity.OrderedPosition)
            {
                newState = _factory.GetIdleState();
                return true;
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();
            UpdatePath();
            UpdateDirection();
        }

        private void UpdatePath()
        {
            // Re-subscribes only on first use or when the order has moved. The old cell's field is
            // released first, so one subscription is held at a time.
            if (_path == null || _orderedPosition != Entity.OrderedPosition)
            {
                if (_path != null)
                {
                    _pathService.CellFlowFieldObserver.Unsubscribe(_path.Cell);
                }
                _orderedPosition = Entity.OrderedPosition;
                _pathService.CellFlowFieldObserver.TrySubscribe(_orderedPosition, out _path, Pathfinding.FlowFields.PathfindingMode.Boreal);
            }
        }

        private void UpdateDirection()
        {
            // If TrySubscribe produced no field, the previous direction is kept.
            if (_path != null)
            {
                _direction = _path.GetMapVector(Entity.Cell);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_path != null)
            {
                _pathService.CellFlowFieldObserver.Unsubscribe(_path.Cell);
            }
        }
    }
}
