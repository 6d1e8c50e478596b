/*
 * Default boreal taunted state. It forwards the factory, context and target info straight to the
 * shared base and adds no behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class TauntedDefaultBorealTargetScanState : BaseTauntedBorealTargetScanState
    {
        public TauntedDefaultBorealTargetScanState(
            DefaultBorealTargetScanStateFactory factory, 
            DefaultBorealTargetScanContext context,
            TargetInfo targetInfo) : base(
            factory, 
            context, 
            targetInfo)
        {
        }
    }
}
