/*
 * Default boreal shopping state with no logic of its own. It passes null as the base's third
 * argument and otherwise inherits all behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class ShoppingDefaultBorealTargetScanState : BaseShoppingBorealTargetScanState
    {
        public ShoppingDefaultBorealTargetScanState(
            DefaultBorealTargetScanStateFactory factory, 
            DefaultBorealTargetScanContext context) : base(
            factory, 
            context,
            null)
        {
        }
    }
}
