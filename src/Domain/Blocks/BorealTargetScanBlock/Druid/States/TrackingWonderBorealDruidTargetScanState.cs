/*
 * Druid wonder-tracking state. Unlike its siblings, it accepts the factory and context interfaces
 * and forwards them with the target info to the base.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class TrackingWonderBorealDruidTargetScanState : BaseTrackingWonderBorealTargetScanState
    {
        public TrackingWonderBorealDruidTargetScanState(
            IBorealTargetScanStateFactory factory, 
            IBorealTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo)
        {
        }
    }
}
