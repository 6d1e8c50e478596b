/*
 * Wires a default boreal unit's target-scan state machine: the constructor builds a context that
 * points back to this block, hands it to a state factory, and picks the starting state. The three
 * overrides give the base class a newly created state from the factory on each call, so no state
 * instance is reused between calls.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal
{
    public class DefaultBorealTargetScanBlock : BaseBorealTargetScanBlock<IBorealUnit>
    {
        private readonly DefaultBorealTargetScanStateFactory _factory;

        public DefaultBorealTargetScanBlock(
            IBorealUnit borealUnit,
            bool isActive,
            ITargetObserver targetObserver,
            WonderTargetObserver wonderTargetObserver,
            IRelicSlotObserver relicSlotObserver,
            float searchRateSec) : base(borealUnit)
        {
            var context = new DefaultBorealTargetScanContext(
                this,
                borealUnit,
                targetObserver,
                wonderTargetObserver,
                relicSlotObserver,
                searchRateSec);
            _factory = new DefaultBorealTargetScanStateFactory(context);
            // An active block starts in the looking-for-target state with forceScan set to true;
            // an inactive one starts in the inactive state.
            CurrentScanState = isActive ? 
                _factory.GetLookingForTargetState(true) : 
                _factory.GetInactiveState();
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
