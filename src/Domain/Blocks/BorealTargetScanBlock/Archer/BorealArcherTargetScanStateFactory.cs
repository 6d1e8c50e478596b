/*
 * Creates the archer's scan states as new objects that share this factory and one context, so each
 * state can build its successor through the factory. GetStateByTarget routes a full-scan result:
 * no target leads to looking-for-target, a collectable wonder leads to tracking-wonder, and
 * anything else leads to tracking-orx. The two tracking builders are private, so callers reach
 * them only through GetStateByTarget.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer.States;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer
{
    public class BorealArcherTargetScanStateFactory : IBorealTargetScanStateFactory
    {
        private readonly BorealArcherTargetScanContext _context;

        public BorealArcherTargetScanStateFactory(BorealArcherTargetScanContext context)
        {
            _context = context;
        }

        /// <summary>
        /// forceScan defaults to false, so a caller that omits it waits one full search interval
        /// before the first scan.
        /// </summary>
        public IBorealTargetScanState GetLookingForTargetState(bool forceScan = false)
        {
            return new LookingForTargetBorealArcherTargetScanState(this, _context, forceScan);
        }

        public IBorealTargetScanState GetInactiveState()
        {
            return new InactiveBorealArcherTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetShoppingState()
        {
            return new ShoppingBorealArcherTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetRelicDeliveryState()
        {
            return new RelicDeliveryBorealArcherTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetCollectingWonderState(TargetInfo targetInfo)
        {
            return new CollectingWonderBorealArcherTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetTauntedState(TargetInfo targetInfo)
        {
            return new TauntedBorealArcherTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetMeleeAggroState(TargetInfo targetInfo)
        {
            return new MeleeAggroBorealArcherTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetStateByTarget(TargetInfo fullScanTargetInfo)
        {
            // A null result means nothing was found, and the new looking-for-target state uses the
            // default, unforced scan timing.
            if (fullScanTargetInfo == null)
            {
                return GetLookingForTargetState();
            }

            // Only the target's type is checked here, so a collectable wonder is routed to
            // tracking-wonder whatever its TargetType says.
            return fullScanTargetInfo.Target is Interfaces.ICollectableWonderTarget
                ? GetTrackingWonderTargetState(fullScanTargetInfo)
                : GetTrackingOrxTargetState(fullScanTargetInfo);
        }

        private IBorealTargetScanState GetTrackingWonderTargetState(TargetInfo targetInfo)
        {
            return new TrackingWonderBorealArcherTargetScanState(this, _context, targetInfo);
        }

        private IBorealTargetScanState GetTrackingOrxTargetState(TargetInfo targetInfo)
        {
            return new TrackingOrxBorealArcherTargetScanState(this, _context, targetInfo);
        }
    }
}
