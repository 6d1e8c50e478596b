/*
 * Druid searching state. It passes null as the base's third argument, forwards forceScan from the
 * factory, and inherits the rest.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class LookingForTargetBorealDruidTargetScanState : BaseLookingForTargetBorealTargetScanState
    {
        public LookingForTargetBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory, 
            BorealDruidTargetScanContext context,
            bool forceScan) : base(
            factory, 
            context,
            null,
            forceScan)
        {
        }
    }
}
