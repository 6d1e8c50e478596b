/*
 * Heals the target while walking toward it, for an ally inside attack range but outside heal
 * follow range. Heal timing comes from the base healing state, which gets the optional
 * carried-over strike timer. This class adds the flow-field subscription and refreshes the
 * direction on each targeting tick. Once the ally is within heal follow range and no locked target
 * holds the state, it passes the remaining TimeToNextStrike to the stationary healing state.
 * Dispose releases the subscription.
 */
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitChasingAndHealingState : BaseHealingState<BorealDruidUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateFactory _factory;
        private readonly PathService _pathService;

        private FlowFieldDirection _direction;
        private TargetFlowField _path;

        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.ChasingAndHealing;
        public bool HasPath => true;
        public Vector3 Direction => _direction.MapDirection;

        public BorealDruidUnitChasingAndHealingState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory, float? customTimeToNextStrike) : base(context, factory, customTimeToNextStrike)
        {
            _factory = factory;
            _pathService = context.PathService;

            if (TryUpdatePath())
            {
                UpdateDirection();
            }
            else
            {
                // A zero vector with MovingOutOfField is the direction used while no field is
                // available.
                _direction = new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // A locked target keeps this state active, so the switch to stationary healing below
            // is skipped.
            if (HasLockedTarget)
            {
                return false;
            }

            //INFO: Stay put as long as you can heal your ally
            if (Entity.Target != null && Entity.TargetType == TargetType.Heal && Entity.TargetIsInHealFollowRange())
            {
                // Passing TimeToNextStrike keeps the heal cooldown across the switch; for example,
                // 0.4 seconds left here is still 0.4 seconds in the healing state.
                newState = _factory.GetHealingState(TimeToNextStrike);
                return true;
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();

            if (TryUpdatePath())
            {
                UpdateDirection();
            }
            else
            {
                _direction = new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }
        }

        /// <returns>true if there is a path available</returns>
        private bool TryUpdatePath()
        {
            // A locked heal keeps the unit here after its target is gone; it goes on along the
            // path it has.
            if (Entity.Target == null)
            {
                return _path != null;
            }

            if (_path == null)
            {
                _pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _path, Pathfinding.FlowFields.PathfindingMode.Boreal);
            }
            else if (_path.Target.Id != Entity.Target.Id)
            {
                // The old target's field is released before subscribing to the new one, so the
                // state holds one subscription at a time.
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
            base.Dispose();

            if (_path != null)
            {
                _pathService.TargetFlowFieldObserver.Unsubscribe(_path.Target);
                _path = null;
            }
        }
    }
}
