/*
 * Sets up a rogue's target-scan state machine. The constructor builds a rogue context without a
 * combat observer, hands it to the rogue factory and chooses the starting state. The overrides
 * give the base class a new state from the factory on each call.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue
{
    public class BorealRogueTargetScanBlock : BaseBorealTargetScanBlock<BorealRogueUnit>
    {
        /// <summary>
        /// Typed as the factory interface, unlike the default and druid blocks, which keep the
        /// concrete factory type.
        /// </summary>
        private readonly IBorealTargetScanStateFactory _factory;

        public BorealRogueTargetScanBlock(
            BorealRogueUnit borealRogue,
            bool isActive,
            ITargetObserver targetObserver,
            WonderTargetObserver wonderTargetObserver,
            IRelicSlotObserver relicSlotObserver, 
            float searchRateSec) : base(borealRogue)
        {
            var context = new BorealRogueTargetScanContext(
                this,
                borealRogue,
                targetObserver,
                wonderTargetObserver,
                relicSlotObserver,
                searchRateSec);
            _factory = new BorealRogueTargetScanStateFactory(context);
            // When isActive is true, the block starts searching with a forced scan; when it is
            // false, the block starts inactive.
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
