/*
 * Sends the caravan to the home base bazaar. On arrival it switches to the unloading state; if the
 * bazaar is dead or resurrecting, it switches to waiting to unload.
 */
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanMovingToUnloadState : BaseCaravanMovingState
    {
        private readonly CaravanUnitStateFactory _factory;
        
        public override CaravanUnitStateCode Code => CaravanUnitStateCode.MovingToUnload;

        public CaravanMovingToUnloadState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory, context.HomeBaseBazaar)
        {
            _factory = factory;
        }
        
        protected override ICaravanUnitState GetWaitingState() => _factory.GetWaitingToUnloadState();

        /// <summary>
        /// Empty because the unloading itself happens in CaravanUnloadingState once its timer runs
        /// out.
        /// </summary>
        protected override void OnDestinationReached() { }

        protected override ICaravanUnitState GetDestinationReachedState() => _factory.GetUnloadingState();
    }
}
