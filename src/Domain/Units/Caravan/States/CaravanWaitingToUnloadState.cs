/*
 * Parks the caravan at the home base bazaar. Once the bazaar is Alive, it switches to unloading.
 * If the caravan leaves the bazaar's path cells, it goes back to moving to unload.
 */
namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanWaitingToUnloadState : BaseCaravanWaitingState
    {
        private readonly CaravanUnitStateFactory _factory;

        public override CaravanUnitStateCode Code => CaravanUnitStateCode.WaitingToUnload;

        public CaravanWaitingToUnloadState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory, context.HomeBaseBazaar)
        {
            _factory = factory;
        }

        /// <summary>
        /// Empty because the unloading state performs the unloading once its timer runs out.
        /// </summary>
        protected override void OnDestinationReached() { }

        protected override ICaravanUnitState GetDestinationReachedState() => _factory.GetUnloadingState();

        protected override ICaravanUnitState GetMovingState() => _factory.GetMovingToUnloadState();
    }
}
