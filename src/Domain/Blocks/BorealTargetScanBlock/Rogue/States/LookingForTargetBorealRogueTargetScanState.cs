/*
 * Rogue searching state. It passes null as the base's third argument, forwards forceScan from the
 * factory, and inherits the rest.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class LookingForTargetBorealRogueTargetScanState : BaseLookingForTargetBorealTargetScanState
    {
        public LookingForTargetBorealRogueTargetScanState(
            BorealRogueTargetScanStateFactory factory,
            BorealRogueTargetScanContext context,
            bool forceScan) : base(
            factory,
            context,
            null,
            forceScan)
        {
        }
    }
}
