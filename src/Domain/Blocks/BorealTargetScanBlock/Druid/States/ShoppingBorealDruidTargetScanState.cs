/*
 * Druid shopping state with no logic of its own. It passes null as the base's third argument and
 * otherwise inherits everything.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class ShoppingBorealDruidTargetScanState : BaseShoppingBorealTargetScanState
    {
        public ShoppingBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory, 
            BorealDruidTargetScanContext context) : base(
            factory, 
            context,
            null)
        {
        }
    }
}
