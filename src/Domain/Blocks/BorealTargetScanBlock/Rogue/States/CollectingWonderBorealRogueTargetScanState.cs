/*
 * Rogue collecting-wonder state. It forwards the rogue factory, context and target info unchanged
 * to the shared base, which supplies all behavior.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class CollectingWonderBorealRogueTargetScanState : BaseCollectingWonderBorealTargetScanState
    {
        public CollectingWonderBorealRogueTargetScanState(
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
