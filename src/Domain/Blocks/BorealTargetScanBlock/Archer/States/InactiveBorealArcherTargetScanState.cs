/*
 * Archer version of the inactive state. It only forwards the factory and context to the shared
 * base, which does all the work.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class InactiveBorealArcherTargetScanState : BaseInactiveBorealTargetScanState
    {
        public InactiveBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context) : base(factory, context)
        {
        }
    }
}
