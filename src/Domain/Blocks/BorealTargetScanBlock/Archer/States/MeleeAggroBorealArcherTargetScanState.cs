/*
 * Archer version of the melee-aggro state. It forwards the factory, the context and the melee
 * attacker's target info to the shared base unchanged.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class MeleeAggroBorealArcherTargetScanState : BaseMeleeAggroBorealTargetScanState
    {
        public MeleeAggroBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context, TargetInfo targetInfo) : base(factory, context,
            targetInfo)
        {
        }
    }
}
