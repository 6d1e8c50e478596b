/*
 * Archer version of the tracking-wonder state. Unlike its siblings it takes the factory and
 * context by interface, and then forwards everything to the base.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class TrackingWonderBorealArcherTargetScanState : BaseTrackingWonderBorealTargetScanState
    {
        public TrackingWonderBorealArcherTargetScanState(IBorealTargetScanStateFactory factory, IBorealTargetScanContext context, TargetInfo targetInfo) : base(factory, context, targetInfo)
        {
        }
    }
}
