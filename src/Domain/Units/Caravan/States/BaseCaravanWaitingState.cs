/*
 * Holds the waiting logic shared by caravans parked at a destination. A caravan no longer on the
 * post's path cells goes back to its moving state. Once the destination is Alive, the arrival
 * action runs and the caravan moves on.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public abstract class BaseCaravanWaitingState : BaseActiveState<CaravanUnit, ICaravanUnitState>, ICaravanUnitState
    {
        private readonly ITradingPost _destination;

        public abstract CaravanUnitStateCode Code { get; }
        
        public bool HasPath => false;

        /// <summary>
        /// A waiting caravan always reports a zero direction.
        /// </summary>
        public Vector3 Direction => Vector3.zero;

        protected abstract ICaravanUnitState GetMovingState();
        protected abstract void OnDestinationReached();
        protected abstract ICaravanUnitState GetDestinationReachedState();
        
        protected BaseCaravanWaitingState(CaravanUnitStateContext context, CaravanUnitStateFactory factory, ITradingPost destinationPost)
            : base(context, factory)
        {
            _destination = destinationPost;
        }

        protected override bool TryChangeStateOnTargetingTick(out ICaravanUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
                return true;

            // This check runs before the aliveness check, so a caravan moved off the path cells
            // resumes moving even when the post is Alive.
            if (!_destination.TradingPostPathCells.Contains(Entity.Cell))
            {
                newState = GetMovingState();
                return true;
            }

            // Only Alive ends the wait. Dead, resurrecting or any other alive state keeps the
            // caravan waiting.
            if (_destination.AliveState == AliveState.Alive)
            {
                OnDestinationReached();
                newState = GetDestinationReachedState();
                return true;
            }

            return false;
        }
    }
}
