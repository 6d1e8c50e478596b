/*
 * Rogue Orx-tracking state that forwards the factory, context and target info to the shared base
 * and adds no behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class TrackingOrxBorealRogueTargetScanState : BaseTrackingOrxBorealTargetScanState
    {
        public TrackingOrxBorealRogueTargetScanState(
            BorealRogueTargetScanStateFactory factory, 
            BorealRogueTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo)
        {
        }
    }
}
