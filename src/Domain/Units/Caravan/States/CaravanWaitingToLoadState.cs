/*
 * Parks the caravan at the trading post. Once the post is Alive, it loads and switches to moving
 * toward the bazaar. If the caravan leaves the post's path cells, it goes back to moving to load.
 */
namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanWaitingToLoadState : BaseCaravanWaitingState
    {
        private readonly CaravanUnitStateFactory _factory;

        public override CaravanUnitStateCode Code => CaravanUnitStateCode.WaitingToLoad;

        public CaravanWaitingToLoadState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory, context.TradingPost)
        {
            _factory = factory;
        }

        protected override void OnDestinationReached()
        {
            Entity.Load();
        }

        protected override ICaravanUnitState GetDestinationReachedState() => _factory.GetMovingToUnloadState();

        protected override ICaravanUnitState GetMovingState() => _factory.GetMovingToLoadState();
    }
}
