/*
 * Archer version of the taunted state. The taunting target info is forwarded to the shared base,
 * which holds every rule for this state.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class TauntedBorealArcherTargetScanState : BaseTauntedBorealTargetScanState
    {
        public TauntedBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context, TargetInfo targetInfo) :
            base(factory, context, targetInfo)
        {
        }
    }
}
