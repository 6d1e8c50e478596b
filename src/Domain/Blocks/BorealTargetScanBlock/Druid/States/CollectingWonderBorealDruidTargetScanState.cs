/*
 * Druid collecting-wonder state. It forwards the druid factory, context and target info unchanged
 * to the shared base, which supplies all behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class CollectingWonderBorealDruidTargetScanState : BaseCollectingWonderBorealTargetScanState
    {
        public CollectingWonderBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory, 
            BorealDruidTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, 
                context, 
                targetInfo)
        {
        }
    }
}
