/*
 * Druid taunted state. It forwards the factory, context and target info straight to the shared
 * base and adds no behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class TauntedBorealDruidTargetScanState : BaseTauntedBorealTargetScanState
    {
        public TauntedBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory, 
            BorealDruidTargetScanContext context,
            TargetInfo targetInfo) : base(
            factory, 
            context, 
            targetInfo)
        {
        }
    }
}
