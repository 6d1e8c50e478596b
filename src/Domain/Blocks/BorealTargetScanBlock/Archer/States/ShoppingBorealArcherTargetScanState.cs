/*
 * Archer version of the shopping state. It passes a null target to the base, so the unit starts
 * shopping with no current target.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class ShoppingBorealArcherTargetScanState : BaseShoppingBorealTargetScanState
    {
        public ShoppingBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context) : base(factory, context, null)
        {
        }
    }
}
