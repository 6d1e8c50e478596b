/*
 * Default boreal searching state. It passes null as the base's third argument, forwards forceScan
 * as the factory gives it, and inherits everything else.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class LookingForTargetDefaultBorealTargetScanState : BaseLookingForTargetBorealTargetScanState
    {
        public LookingForTargetDefaultBorealTargetScanState(
            DefaultBorealTargetScanStateFactory factory,
            DefaultBorealTargetScanContext context,
            bool forceScan) : base(
            factory,
            context,
            null,
            forceScan)
        {
        }
    }
}
