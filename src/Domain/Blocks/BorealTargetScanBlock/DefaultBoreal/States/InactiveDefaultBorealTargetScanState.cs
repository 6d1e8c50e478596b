/*
 * Default boreal inactive state that adds nothing to its base and only narrows the factory and
 * context to the default types.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class InactiveDefaultBorealTargetScanState : BaseInactiveBorealTargetScanState
    {
        public InactiveDefaultBorealTargetScanState(
            DefaultBorealTargetScanStateFactory factory, 
            DefaultBorealTargetScanContext context) : 
            base(factory, context)
        {
        }
    }
}
