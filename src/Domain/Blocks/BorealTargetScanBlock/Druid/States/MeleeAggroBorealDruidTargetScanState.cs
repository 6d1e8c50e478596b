/*
 * Druid melee-aggro state, a thin subclass that hands the factory, context and target info to the
 * shared base unchanged.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class MeleeAggroBorealDruidTargetScanState : BaseMeleeAggroBorealTargetScanState
    {
        public MeleeAggroBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory, 
            BorealDruidTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo)
        {
        }
    }
}
