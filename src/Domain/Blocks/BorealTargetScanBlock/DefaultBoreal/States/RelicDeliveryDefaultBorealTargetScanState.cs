/*
 * Default boreal relic-delivery state with no behavior of its own; it only ties the base state to
 * the default factory and context.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class RelicDeliveryDefaultBorealTargetScanState : BaseRelicDeliveryBorealTargetScanState
    {
        public RelicDeliveryDefaultBorealTargetScanState(
            DefaultBorealTargetScanStateFactory factory,
            DefaultBorealTargetScanContext context) : base(factory, context)
        {
        }
    }
}
