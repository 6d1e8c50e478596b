/*
 * Default-unit version of the tracking-wonder state. It takes the factory and context by interface
 * and forwards them with the target to the base.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class TrackingWonderDefaultBorealTargetScanState : BaseTrackingWonderBorealTargetScanState
    {
        public TrackingWonderDefaultBorealTargetScanState(IBorealTargetScanStateFactory factory, IBorealTargetScanContext context, TargetInfo targetInfo) : base(factory, context, targetInfo)
        {
        }
    }
}
