/*
 * Rogue taunted state. It forwards the factory, context and target info straight to the shared
 * base and adds no behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class TauntedBorealRogueTargetScanState : BaseTauntedBorealTargetScanState
    {
        public TauntedBorealRogueTargetScanState(
            BorealRogueTargetScanStateFactory factory, 
            BorealRogueTargetScanContext context,
            TargetInfo targetInfo) : base(
            factory, 
            context, 
            targetInfo)
        {
        }
    }
}
