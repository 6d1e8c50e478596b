/*
 * Sends the caravan to the context's trading post. On arrival it loads and switches to moving
 * toward the bazaar; if the post is dead or resurrecting, it switches to waiting to load.
 */
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanMovingToLoadState : BaseCaravanMovingState
    {
        /// <summary>
        /// The subclass keeps its own reference to the factory because the base class's factory
        /// field is private.
        /// </summary>
        private readonly CaravanUnitStateFactory _factory;
        
        public override CaravanUnitStateCode Code => CaravanUnitStateCode.MovingToLoad;

        public CaravanMovingToLoadState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory, context.TradingPost)
        {
            _factory = factory;
        }
        
        protected override ICaravanUnitState GetWaitingState() => _factory.GetWaitingToLoadState();
        
        protected override void OnDestinationReached()
        {
            Entity.Load();
        }

        protected override ICaravanUnitState GetDestinationReachedState() => _factory.GetMovingToUnloadState();
    }
}
