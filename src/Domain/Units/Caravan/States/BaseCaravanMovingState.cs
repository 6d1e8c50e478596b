/*
 * Holds the moving logic shared by both caravan legs. It subscribes to a Boreal flow field toward
 * a destination trading post and reads the steering direction from it on each targeting tick. With
 * no path it switches to the no-path state. At the aim it waits if the destination is dead or
 * resurrecting; otherwise it runs the subclass's arrival action and switches to the subclass's
 * next state.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public abstract class BaseCaravanMovingState : BaseActiveState<CaravanUnit, ICaravanUnitState>, ICaravanUnitState
    {
        private readonly PathService _pathService;
        private readonly CaravanUnitStateFactory _factory;
        private readonly ITradingPost _destination;

        /// <summary>
        /// The path is obtained lazily by TryUpdatePath. It stays null until a subscription
        /// succeeds and is never requested again after that.
        /// </summary>
        private TradingPostFlowField _path;
        private FlowFieldDirection _flowFieldDirection;

        public abstract CaravanUnitStateCode Code { get; }
        
        /// <summary>
        /// HasPath reports true for every moving state, even before a path has been obtained.
        /// </summary>
        public bool HasPath => true;

        public Vector3 Direction => _flowFieldDirection.MapDirection;

        protected abstract ICaravanUnitState GetWaitingState();
        protected abstract void OnDestinationReached();
        protected abstract ICaravanUnitState GetDestinationReachedState();
        
        protected BaseCaravanMovingState(CaravanUnitStateContext context, CaravanUnitStateFactory factory, ITradingPost destinationPost)
            : base(context, factory)
        {
            _pathService = context.PathService;
            _factory = factory;
            _destination = destinationPost;
            
            // If this first subscription fails, no direction is computed here, and the
            // targeting-tick check switches to the no-path state.
            var success = TryUpdatePath();
            if (success)
                UpdateDirection();
        }

        protected override bool TryChangeStateOnTargetingTick(out ICaravanUnitState newState)
        {
            // Transitions from the base class are checked first and take priority over every
            // caravan-specific transition below.
            if (base.TryChangeStateOnTargetingTick(out newState))
                return true;

            // A missing or empty flow field sends the caravan to the no-path state.
            if (!TryUpdatePath() || _path.IsEmpty)
            {
                newState = _factory.GetNoPathState();
                return true;
            }

            // When the aim is reached and the destination is Dead or WaitingToResurrect, the
            // caravan waits and OnDestinationReached is skipped. Any other destination state
            // completes the arrival.
            if (_path.IsAimReached(Entity.Cell))
            {
                if (_destination.AliveState == AliveState.Dead || _destination.AliveState == AliveState.WaitingToResurrect)
                {
                    newState = GetWaitingState();
                    return true;
                }

                OnDestinationReached();
                newState = GetDestinationReachedState();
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
            // A subscription is attempted only while no path is held.
            if (_path == null)
                _pathService.TradingPostFlowFieldObserver.TrySubscribe(_destination, out _path, PathfindingMode.Boreal);

            return _path != null;
        }

        /// <summary>
        /// The direction is sampled from the flow field at the entity's current cell.
        /// </summary>
        private void UpdateDirection() => _flowFieldDirection = _path.GetMapVector(Entity.Cell);
    }
}
