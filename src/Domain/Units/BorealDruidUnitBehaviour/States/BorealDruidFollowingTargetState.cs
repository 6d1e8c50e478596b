/*
 * Moves the druid along a flow field toward a unit it is set to follow. The constructor and each
 * targeting tick subscribe to the target's flow field through the path service's observer,
 * switching the subscription when the target's Id changes, then read the map direction for the
 * unit's cell. If no field is obtained, the direction becomes zero with the MovingOutOfField
 * position. The state hands over to GetActiveState once the target is gone or is no longer a
 * Follow target, and Dispose releases the subscription.
 */
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidFollowingTargetState : BaseActiveState<BorealDruidUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateFactory _factory;
        private readonly PathService _pathService;
        private FlowFieldDirection _direction;
        /// <summary>
        /// Current subscription. Its Target is what gets unsubscribed, so the old field must be
        /// released before this is replaced.
        /// </summary>
        private TargetFlowField _path;

        public bool HasPath => true;
        public Vector3 Direction => _direction.MapDirection;
        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.Following;

        public BorealDruidFollowingTargetState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;


            if (TryUpdatePath())
            {
                UpdateDirection();
            }
            else
            {
                _direction = new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Checked after the base rules, so base transitions take priority. Any target that is
            // not of type Follow reruns the factory's full choice.
            if (Entity.Target == null || Entity.TargetType != TargetType.Follow)
            {
                newState = _factory.GetActiveState();
                return true;
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();
            // Each tick the subscription is moved to the current target and the direction is refreshed.
            if (TryUpdatePath())
            {
                UpdateDirection();
            }
            else
            {
                _direction = new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }
        }

        private bool TryUpdatePath()
        {
            if (_path == null)
            {
                // TrySubscribe can leave _path null, and the method's return value reports that.
                _pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _path, Pathfinding.FlowFields.PathfindingMode.Boreal);
            }
            else if (_path.Target.Id != Entity.Target.Id)
            {
                _pathService.TargetFlowFieldObserver.Unsubscribe(_path.Target);
                _pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _path, Pathfinding.FlowFields.PathfindingMode.Boreal);
            }
            return _path != null;
        }

        private void UpdateDirection()
        {
            _direction = _path.GetMapVector(Entity.Cell);
        }

        public override void Dispose()
        {
            // _path is cleared after unsubscribing, so a second Dispose does not unsubscribe
            // again.
            base.Dispose();

            if (_path != null)
            {
                _pathService.TargetFlowFieldObserver.Unsubscribe(_path.Target);
                _path = null;
            }
        }
    }
}
