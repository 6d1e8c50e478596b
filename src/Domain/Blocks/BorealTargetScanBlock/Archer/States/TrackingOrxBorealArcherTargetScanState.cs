/*
 * Archer version of the tracking-orx state. It forwards the factory, the context and the tracked
 * target to the base, which decides when to switch.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class TrackingOrxBorealArcherTargetScanState : BaseTrackingOrxBorealTargetScanState
    {
        public TrackingOrxBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context, TargetInfo targetInfo) : base(factory, context, targetInfo)
        {
        }
    }
}
