/*
 * Druid relic-delivery state with no behavior of its own; it only ties the base to the druid
 * factory and context.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class RelicDeliveryBorealDruidTargetScanState : BaseRelicDeliveryBorealTargetScanState
    {
        public RelicDeliveryBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory,
            BorealDruidTargetScanContext context) : base(factory, context)
        {
        }
    }
}
