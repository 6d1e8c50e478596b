/*
 * Moves a berserk giga orx toward its current target along a target flow field, switching to the
 * attack state once the target is in attack range. The constructor and each targeting tick
 * subscribe to a field for Entity.Target, swapping the subscription when the target's Id changes.
 * Direction is read from that field at the entity's cell. With no target the orx stays in this
 * state and keeps its last field and direction. Dispose releases the held subscription.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using UnityEngine;

namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior.States
{
    public class BerserkGigaOrxApproachingState : BaseAliveState<IBaseOrxUnit, IBerserkGigaOrxUnitState>,
        IBerserkGigaOrxUnitState
    {
        private readonly BerserkGigaOrxUnitStateFactory _factory;
        private readonly PathService _pathService;
        private TargetFlowField _path;
        private FlowFieldDirection _direction;

        public BerserkGigaOrxUnitStateCode Code => BerserkGigaOrxUnitStateCode.ApproachingState;
        public bool HasPath => true;
        public Vector3 Direction => _direction.MapDirection;

        public BerserkGigaOrxApproachingState(DefaultOrxUnitStateContext context, BerserkGigaOrxUnitStateFactory factory) : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;

            var hasPath = TryUpdatePath();
            if (hasPath)
            {
                UpdateDirection();
            }
            else
            {
                // With no target or no field at entry, the unit gets a zero vector flagged as
                // moving out of the field until a later tick obtains a path.
                _direction = new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out IBerserkGigaOrxUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            if(Entity.Target != null && Entity.HasTargetInAttackRange())
            {
                newState = _factory.GetAttackTargetState();
                return true;
            }
            
            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();
            // The path is refreshed on each tick, so a change of target is followed while in this
            // state.
            TryUpdatePath();
            UpdateDirection();
        }
        
        private bool TryUpdatePath()
        {
            if (Entity.Target == null)
            {
                return false;
            }

            // At most one subscription is held. It is taken while none exists, and when the Ids
            // differ the old target is unsubscribed before the new one is subscribed.
            if (_path == null)
            {
                _pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _path, PathfindingMode.Default);
            }
            else if(_path.Target.Id != Entity.Target.Id)
            {
                _pathService.TargetFlowFieldObserver.Unsubscribe(_path.Target);
                _pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _path, PathfindingMode.Default);
            }

            return _path != null;
        }

        private void UpdateDirection()
        {
            if (_path == null)
            {
                // Keeps the previous direction when no field is held.
                return;
            }

            _direction = _path.GetMapVector(Entity.Cell);
        }

        public override void Dispose()
        {
            base.Dispose();

            if (_path != null)
            {
                // Unsubscribes by the field's own target, which may no longer be Entity.Target.
                _pathService.TargetFlowFieldObserver.Unsubscribe(_path.Target);
                _path = null;
            }
        }
    }
}
