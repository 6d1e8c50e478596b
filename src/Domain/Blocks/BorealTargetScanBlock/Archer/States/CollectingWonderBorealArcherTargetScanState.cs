/*
 * Archer version of the collecting-wonder state. It adds nothing and passes the factory, context
 * and wonder target to the shared base, which holds all the behaviour.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class CollectingWonderBorealArcherTargetScanState : BaseCollectingWonderBorealTargetScanState
    {
        public CollectingWonderBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context, TargetInfo targetInfo) : base(factory, context, targetInfo)
        {
        }
    }
}
