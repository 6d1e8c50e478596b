/*
 * Builds the archer's target-scan state machine. The constructor packs the unit, observers and
 * scan rate into a context, gives that context to a state factory, and uses isActive to pick the
 * first state. The three overrides let the base block ask for shopping, looking-for-target or
 * relic-delivery states without knowing the archer types, and each call builds a new state object.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer
{
    public class BorealArcherTargetScanBlock : BaseBorealTargetScanBlock<BorealArcherUnit>
    {
        private readonly IBorealTargetScanStateFactory _factory;

        public BorealArcherTargetScanBlock(BorealArcherUnit borealArcher, bool isActive, ITargetObserver targetObserver, WonderTargetObserver wonderTargetObserver, IRelicSlotObserver relicSlotObserver, float searchRateSec) : base(borealArcher)
        {
            var context = new BorealArcherTargetScanContext(this, borealArcher, targetObserver, wonderTargetObserver, relicSlotObserver, searchRateSec);

            _factory = new BorealArcherTargetScanStateFactory(context);

            // Looking-for-target is created with forceScan true, so its first Update scans at once
            // instead of waiting searchRateSec.
            CurrentScanState = isActive ? _factory.GetLookingForTargetState(true) : _factory.GetInactiveState();
        }

        protected override IBorealTargetScanState GetShoppingState()
        {
            return _factory.GetShoppingState();
        }

        protected override IBorealTargetScanState GetLookingForTargetState()
        {
            return _factory.GetLookingForTargetState(true);
        }

        protected override IBorealTargetScanState GetRelicDeliveryState()
        {
            return _factory.GetRelicDeliveryState();
        }
    }
}
