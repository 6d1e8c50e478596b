/*
 * Druid Orx-tracking state that forwards the factory, context and target info to the shared base
 * and adds no behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class TrackingOrxBorealDruidTargetScanState : BaseTrackingOrxBorealTargetScanState
    {
        public TrackingOrxBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory,
            BorealDruidTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo)
        {
        }
    }
}
