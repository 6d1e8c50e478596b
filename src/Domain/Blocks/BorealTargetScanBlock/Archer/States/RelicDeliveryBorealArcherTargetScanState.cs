/*
 * Archer version of the relic-delivery state. It forwards only the factory and context, because
 * the base tracks no target while the relic is being delivered.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States
{
    public class RelicDeliveryBorealArcherTargetScanState : BaseRelicDeliveryBorealTargetScanState
    {
        public RelicDeliveryBorealArcherTargetScanState(BorealArcherTargetScanStateFactory factory,
            BorealArcherTargetScanContext context) : base(factory, context)
        {
        }
    }
}
