/*
 * Walks a warrior back to its ordered position by following a cell flow field obtained from the
 * path service. The constructor and every targeting tick refresh the subscription and then the
 * direction. The subscription is swapped only when the ordered position changes, and the old field
 * is released first. The state ends in idle on arrival, or in combat through the base class when
 * an enemy appears. Dispose releases the last subscription.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorGoingHomeState : BaseDefaultWarriorNoTargetActiveState, IDefaultWarriorState
    {
        private readonly DefaultWarriorStateFactory _factory;
        private readonly PathService _pathService;
        /// <summary>
        /// Null until a path has been found, in which case Direction reports Vector3.zero.
        /// </summary>
        private FlowFieldDirection _direction;
        private CellFlowField _path;
        /// <summary>
        /// The ordered position the current subscription was taken for. It is compared on each
        /// refresh to detect a new order.
        /// </summary>
        private Cell _orderedPosition;


        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.GoingHome;
        public bool HasPath => true;
        public Vector3 Direction => _direction?.MapDirection ?? Vector3.zero;


        public DefaultWarriorGoingHomeState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;
            // The path must be set up before the direction, because UpdateDirection reads _path.
            UpdatePath();
            UpdateDirection();
        }


        protected override bool TryChangeStateOnTargetingTick(out IDefaultWarriorState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }
            // This arrival check runs after the base check, so an enemy that appears takes
            // priority over becoming idle.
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
            // The path is refreshed before the direction, so a changed order is followed from this
            // tick onward.
            UpdatePath();
            UpdateDirection();
        }
        

        private void UpdatePath()
        {
            // Subscribes when there is no path yet or when the ordered position has moved. A
            // failed subscription leaves _path null, so the next tick tries again.
            if (_path == null || _orderedPosition != Entity.OrderedPosition)
            {
                if (_path != null)
                {
                    // The old field is released by the cell it was built for, before the new
                    // position is stored.
                    _pathService.CellFlowFieldObserver.Unsubscribe(_path.Cell);
                }

                _orderedPosition = Entity.OrderedPosition;
                _pathService.CellFlowFieldObserver.TrySubscribe(_orderedPosition, out _path, PathfindingMode.Default);
            }
        }

        private void UpdateDirection()
        {
            if (_path != null)
            {
                // Looks up the step vector for the unit's current cell. If _path is null, the
                // previous direction is kept.
                _direction = _path.GetMapVector(Entity.Cell);
            }
        }

        /// <summary>
        /// Releases the flow-field subscription taken in UpdatePath so the shared field is not kept
        /// alive. It is keyed by the ordered position, as a failed subscription is stored too and
        /// leaves the path null.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _pathService.CellFlowFieldObserver.Unsubscribe(_orderedPosition);
        }
    }
}
