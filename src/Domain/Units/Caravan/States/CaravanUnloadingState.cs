/*
 * Keeps the caravan at the bazaar while game-scaled time builds up in a timer. Once the timer
 * exceeds the entity's unload time, the cargo goes to the bazaar and the caravan heads back to
 * load. A dead or resurrecting bazaar interrupts the unloading and switches to waiting to unload.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanUnloadingState : BaseActiveState<CaravanUnit, ICaravanUnitState>, ICaravanUnitState
    {
        private readonly CaravanUnitStateFactory _factory;
        private readonly ITradingPost _destination;
        /// <summary>
        /// The unload time is read from the entity once, when the state is created.
        /// </summary>
        private readonly float _timeToUnload;

        private float _timer;
        
        
        public CaravanUnitStateCode Code => CaravanUnitStateCode.Unloading;
        public bool HasPath => false;

        public Vector3 Direction => Vector3.zero;

        public CaravanUnloadingState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory)
        {
            _factory = factory;
            _destination = context.HomeBaseBazaar;
            _timeToUnload = context.Entity.SecondsToUnload;
        }

        protected override bool TryChangeStateOnTargetingTick(out ICaravanUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
                return true;

            // The bazaar's state is checked before the timer, so a dead bazaar interrupts
            // unloading even when the time has already run out.
            if (_destination.AliveState == AliveState.Dead || _destination.AliveState == AliveState.WaitingToResurrect)
            {
                newState = _factory.GetWaitingToUnloadState();
                return true;
            }
            
            // The comparison is strict. For example, with 3 seconds to unload, game speed 2 and
            // deltaTime 0.5, each update adds 1. After three updates the timer is 3, which is not
            // enough; after the fourth it is 4, and the next targeting tick unloads.
            if (_timer > _timeToUnload)
            {
                Entity.UnloadToBazaar();
                newState = _factory.GetMovingToLoadState();
                return true;
            }

            return false;
        }

        protected override void OnUpdate(float gameSpeed, float deltaTime)
        {
            base.OnUpdate(gameSpeed, deltaTime);
            // Scaling by gameSpeed makes the unload time measured in game time, not real time.
            _timer += gameSpeed * deltaTime;
        }
    }
}
