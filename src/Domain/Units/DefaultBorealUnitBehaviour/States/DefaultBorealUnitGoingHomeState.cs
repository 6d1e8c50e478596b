/*
 * Walks a Boreal unit back to its ordered cell by following a flow field toward that cell. The
 * constructor and every targeting tick first make the subscription match the current ordered
 * position, then sample the direction at the unit's cell. Reaching the cell switches the unit to
 * idle. The subscription is held until the order changes or Dispose runs, which releases it.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitGoingHomeState : BaseBorealUnitShoppingAllowedState<IBorealUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        private readonly DefaultBorealUnitStateFactory _factory;
        private readonly PathService _pathService;

        private FlowFieldDirection _direction;
        private CellFlowField _path;
        /// <summary>
        /// The ordered cell that _path was subscribed for; comparing it with the unit's current
        /// order detects a new order.
        /// </summary>
        private Cell _orderedPosition;

        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.GoingHome;

        public bool HasPath => true;
        /// <summary>
        /// Zero until a direction has been sampled from a path.
        /// </summary>
        public Vector3 Direction => _direction?.MapDirection ?? Vector3.zero;

        public DefaultBorealUnitGoingHomeState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory)
            : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;

            // The path must be resolved before sampling, because UpdateDirection needs _path.
            UpdatePath();
            UpdateDirection();
        }

        protected override bool TryChangeStateOnTargetingTick(out IDefaultBorealUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Arrival requires exact cell equality, matching the idle state's check so the two
            // states hand off without a gap.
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
            // A new subscription is made when none exists yet or when the ordered cell has
            // changed; the old field is unsubscribed by its cell first.
            if (_path == null || _orderedPosition != Entity.OrderedPosition)
            {
                if (_path != null)
                {
                    _pathService.CellFlowFieldObserver.Unsubscribe(_path.Cell);
                }

                _orderedPosition = Entity.OrderedPosition;
                // If TrySubscribe leaves _path null, the last direction is kept and the next tick
                // retries, because _path == null still holds.
                _pathService.CellFlowFieldObserver.TrySubscribe(_orderedPosition, out _path, PathfindingMode.Boreal);
            }
        }        
        
        private void UpdateDirection()
        {
            if (_path != null)
            {
                _direction = _path.GetMapVector(Entity.Cell);
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // Releases the flow-field subscription, but only if one was obtained.
            if (_path != null)
            {
                _pathService.CellFlowFieldObserver.Unsubscribe(_path.Cell);
            }
        }
    }
}
