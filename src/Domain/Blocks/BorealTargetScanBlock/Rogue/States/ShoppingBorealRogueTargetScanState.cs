/*
 * Rogue shopping state with no logic of its own. It passes null as the base's third argument and
 * otherwise inherits everything.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class ShoppingBorealRogueTargetScanState : BaseShoppingBorealTargetScanState
    {
        public ShoppingBorealRogueTargetScanState(
            BorealRogueTargetScanStateFactory factory, 
            BorealRogueTargetScanContext context) : base(
            factory, 
            context,
            null)
        {
        }
    }
}
