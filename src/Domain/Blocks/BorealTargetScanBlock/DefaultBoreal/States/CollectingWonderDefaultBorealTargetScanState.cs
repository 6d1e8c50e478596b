/*
 * Default boreal collecting-wonder state. All of its behavior comes from the shared base, which
 * receives the default factory, context and target info unchanged.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States
{
    public class CollectingWonderDefaultBorealTargetScanState : BaseCollectingWonderBorealTargetScanState
    {
        public CollectingWonderDefaultBorealTargetScanState(
            DefaultBorealTargetScanStateFactory factory,
            DefaultBorealTargetScanContext context,
            TargetInfo targetInfo) : base(
            factory,
            context, 
            targetInfo)
        {

        }
    }
}
