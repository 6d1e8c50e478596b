/*
 * Walks the fortified warrior back to its ordered cell by following a flow field from the path
 * service. The constructor subscribes to a field for the current ordered position and reads a
 * first direction. Each targeting tick refreshes both, subscribing again when the ordered position
 * moves. The state ends when the unit arrives. Dispose releases the subscription, which otherwise
 * stays registered with the observer.
 */
using UnityEngine;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorGoingHome : BaseActiveState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.GoingHome;
        public bool HasPath => true;
        public Vector3 Direction => _direction?.MapDirection ?? Vector3.zero;
        
        private readonly FortifiedWarriorStateFactory _factory;
        private readonly PathService _pathService;
        private FlowFieldDirection _direction;
        private CellFlowField _path;
        /// <summary>
        /// Remembers which cell the current subscription was made for, so a changed order can be
        /// detected and the old subscription released.
        /// </summary>
        private Cell _orderedPosition;
        
        public FortifiedWarriorGoingHome(
            FortifiedWarriorStateContext context,
            FortifiedWarriorStateFactory factory)
            : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;
            
            // The subscription must come first: UpdateDirection needs _path to be set to produce
            // anything but a zero vector.
            UpdatePath();
            UpdateDirection();
        }
        
        /// <summary>
        /// Base transitions get the first chance. Otherwise, reaching the ordered cell hands over
        /// to GetOrderedPositionState, which picks fighting, aiming, preparing or idle for that
        /// spot.
        /// </summary>
        protected override bool TryChangeStateOnTargetingTick(out IFortifiedWarriorState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }
            
            if (Entity.Cell == Entity.OrderedPosition)
            {
                newState = _factory.GetOrderedPositionState();
                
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
            // Subscribes again when no field is held, which also retries a failed subscription, or
            // when the order has moved. In the second case the old field is released by its own
            // cell first.
            if (_path == null || _orderedPosition != Entity.OrderedPosition)
            {
                if (_path != null)
                {
                    _pathService.CellFlowFieldObserver.Unsubscribe(_path.Cell);
                }

                _orderedPosition = Entity.OrderedPosition; 
                _pathService.CellFlowFieldObserver.TrySubscribe(Entity.OrderedPosition, out _path, PathfindingMode.Default);
            }
        }

        private void UpdateDirection()
        {
            // With no usable field the unit gets a zero vector marked MovingOutOfField instead of
            // keeping an old direction.
            if (_path == null || _path.IsEmpty)
            {
                _direction = new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
                
                return;
            }
            
            _direction = _path.GetMapVector(Entity.Cell);
        }
        
        /// <summary>
        /// Unsubscribes using the ordered position, which pairs with the earlier subscription even
        /// when it failed and left the path null.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            
            _pathService.CellFlowFieldObserver.Unsubscribe(_orderedPosition);
        }
    }
}
