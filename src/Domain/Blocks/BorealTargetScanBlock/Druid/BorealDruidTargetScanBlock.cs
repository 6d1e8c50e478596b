/*
 * Sets up a druid's target-scan state machine. The constructor builds a druid context, which
 * unlike the default and rogue contexts carries a combat observer, passes it to the druid factory,
 * and sets the starting state. Each override asks the factory for a new state instance.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid
{
    public class BorealDruidTargetScanBlock : BaseBorealTargetScanBlock<BorealDruidUnit>
    {
        private readonly BorealDruidTargetScanStateFactory _factory;

        public BorealDruidTargetScanBlock(
            BorealDruidUnit borealUnit,
            bool isActive,
            ITargetObserver targetObserver,
            WonderTargetObserver wonderTargetObserver,
            IBorealCombatObserver borealCombatObserver,
            IRelicSlotObserver relicSlotObserver, 
            float searchRateSec) : base(borealUnit)
        {
            // The context keeps a reference to this block, so states created later can reach back
            // to it.
            var context = new BorealDruidTargetScanContext(
                this,
                borealUnit,
                targetObserver,
                wonderTargetObserver,
                borealCombatObserver,
                relicSlotObserver,
                searchRateSec);
            _factory = new BorealDruidTargetScanStateFactory(context);
            // Active druids start searching with forceScan set to true; inactive druids start in
            // the inactive state.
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
