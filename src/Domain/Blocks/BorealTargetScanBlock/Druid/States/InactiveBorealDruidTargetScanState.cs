/*
 * Druid inactive state with no logic of its own; it only binds the base to the druid factory and
 * context.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class InactiveBorealDruidTargetScanState : BaseInactiveBorealTargetScanState
    {
        public InactiveBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory, 
            BorealDruidTargetScanContext context) : 
            base(factory, context)
        {
        }
    }
}
