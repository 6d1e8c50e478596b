/*
 * Default boreal melee-aggro state, a thin subclass that forwards the factory, context and target
 * info to the shared base unchanged.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class MeleeAggroDefaultBorealTargetScanState : BaseMeleeAggroBorealTargetScanState
    {
        public MeleeAggroDefaultBorealTargetScanState(
            DefaultBorealTargetScanStateFactory factory, 
            DefaultBorealTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo)
        {
        }
    }
}
