/*
 * Rogue wonder-tracking state. Unlike its siblings, it accepts the factory and context interfaces
 * and forwards them with the target info to the base.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class TrackingWonderBorealRogueTargetScanState : BaseTrackingWonderBorealTargetScanState
    {
        public TrackingWonderBorealRogueTargetScanState(
            IBorealTargetScanStateFactory factory, 
            IBorealTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo)
        {
        }
    }
}
