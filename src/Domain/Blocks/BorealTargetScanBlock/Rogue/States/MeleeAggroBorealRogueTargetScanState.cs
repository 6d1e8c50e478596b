/*
 * Rogue melee-aggro state, a thin subclass that hands the factory, context and target info to the
 * shared base unchanged.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States
{
    public class MeleeAggroBorealRogueTargetScanState : BaseMeleeAggroBorealTargetScanState
    {
        public MeleeAggroBorealRogueTargetScanState(
            BorealRogueTargetScanStateFactory factory, 
            BorealRogueTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo)
        {
        }
    }
}
