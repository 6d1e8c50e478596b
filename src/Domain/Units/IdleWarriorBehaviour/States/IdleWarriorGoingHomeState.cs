/*
 * Walks the idle warrior back to its ordered cell along a flow field from the path service, then
 * hands over to the idle state when it arrives. The constructor subscribes and reads a first
 * direction, and each targeting tick refreshes both. Dispose releases the subscription by the
 * remembered ordered position.
 */
using UnityEngine;
using Orx.Core.Common;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.IdleWarriorBehaviour.States
{
    public class IdleWarriorGoingHomeState : BaseActiveState<ICampUnit, IIdleWarriorState>, IIdleWarriorState
    {
        public IdleWarriorStateCode Code => IdleWarriorStateCode.GoingHome;
        public bool HasPath => true;
        /// <summary>
        /// Zero while no direction has been read, for example when the subscription produced no
        /// field.
        /// </summary>
        public Vector3 Direction => _direction?.MapDirection ?? Vector3.zero;
        
        private readonly PathService _pathService;
        private readonly IdleWarriorStateFactory _factory;
        
        private CellFlowField _path;
        private Cell _orderedPosition;
        private FlowFieldDirection _direction;
        
        public IdleWarriorGoingHomeState(
            IdleWarriorStateContext context,
            IdleWarriorStateFactory factory)
            : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;
            
            UpdatePath();
            UpdateDirection();
        }
        
        protected override bool TryChangeStateOnTargetingTick(out IIdleWarriorState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }
            
            // Any base transition gets the first chance. After that, arriving always leads to the
            // idle state, with no target or night check as the fortified warrior makes.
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
            // A null field triggers a retry on each tick. A changed order releases the old field
            // by its cell before subscribing for the new position, which _orderedPosition then
            // records.
            if (_path == null || _orderedPosition != Entity.OrderedPosition)
            {
                if (_path != null)
                {
                    _pathService.CellFlowFieldObserver.Unsubscribe(_path.Cell);
                }

                _orderedPosition = Entity.OrderedPosition;
                _pathService.CellFlowFieldObserver.TrySubscribe(_orderedPosition, out _path, PathfindingMode.Default);
            }
        }

        private void UpdateDirection()
        {
            // Without a field the previous direction is kept, so the unit keeps its last vector,
            // or zero if it never had one.
            if (_path != null)
            {
                _direction = _path.GetMapVector(Entity.Cell);
            }
        }
        
        /// <summary>
        /// Unsubscribes by the ordered position the subscription was made for, which also holds
        /// when the subscription failed and the path is null.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            
            _pathService.CellFlowFieldObserver.Unsubscribe(_orderedPosition);
        }
    }
}
