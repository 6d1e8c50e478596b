/*
 * Rogue relic-delivery state with no behavior of its own; it only ties the base to the rogue
 * factory and context.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class RelicDeliveryBorealRogueTargetScanState : BaseRelicDeliveryBorealTargetScanState
    {
        public RelicDeliveryBorealRogueTargetScanState(
            BorealRogueTargetScanStateFactory factory,
            BorealRogueTargetScanContext context) : base(factory, context)
        {
        }
    }
}
