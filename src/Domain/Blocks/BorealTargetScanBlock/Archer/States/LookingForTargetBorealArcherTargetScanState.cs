/*
 * Archer version of the looking-for-target state. It starts with a null target and passes
 * forceScan through, so the caller decides whether the first scan happens at once.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class LookingForTargetBorealArcherTargetScanState : BaseLookingForTargetBorealTargetScanState
    {
        public LookingForTargetBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context, bool forceScan)
            : base(factory, context, null, forceScan)
        {
        }
    }
}
