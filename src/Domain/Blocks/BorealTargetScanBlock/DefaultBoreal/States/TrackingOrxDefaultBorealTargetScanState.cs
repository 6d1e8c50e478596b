/*
 * Default-unit version of the tracking-orx state. It forwards the default factory, the context and
 * the tracked target to the shared base unchanged.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class TrackingOrxDefaultBorealTargetScanState : BaseTrackingOrxBorealTargetScanState
    {
        public TrackingOrxDefaultBorealTargetScanState(DefaultBorealTargetScanStateFactory factory, DefaultBorealTargetScanContext context, TargetInfo targetInfo) : base(factory, context, targetInfo)
        {
        }
    }
}
