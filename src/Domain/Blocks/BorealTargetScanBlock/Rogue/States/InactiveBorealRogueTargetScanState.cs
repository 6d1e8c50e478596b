/*
 * Rogue inactive state with no logic of its own; it only binds the base to the rogue factory and
 * context.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class InactiveBorealRogueTargetScanState : BaseInactiveBorealTargetScanState
    {
        public InactiveBorealRogueTargetScanState(
            BorealRogueTargetScanStateFactory factory, 
            BorealRogueTargetScanContext context) : 
            base(factory, context)
        {
        }
    }
}
