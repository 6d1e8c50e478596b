/*
 * Creates every rogue scan state and passes each one this factory and the shared rogue context, so
 * it can request its successor; each call builds a new instance. GetStateByTarget turns a
 * full-scan result into wonder tracking, Orx tracking, or a return to searching, with the same
 * rules as the default factory.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue.States;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue
{
    public class BorealRogueTargetScanStateFactory : IBorealTargetScanStateFactory
    {
        private readonly BorealRogueTargetScanContext _context;

        public BorealRogueTargetScanStateFactory(BorealRogueTargetScanContext context)
        {
            _context = context;
        }

        /// <summary>
        /// forceScan is false unless a caller passes true, as the rogue block does.
        /// </summary>
        public IBorealTargetScanState GetLookingForTargetState(bool forceScan = false)
        {
            return new LookingForTargetBorealRogueTargetScanState(this, _context, forceScan);
        }

        public IBorealTargetScanState GetInactiveState()
        {
            return new InactiveBorealRogueTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetShoppingState()
        {
            return new ShoppingBorealRogueTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetRelicDeliveryState()
        {
            return new RelicDeliveryBorealRogueTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetCollectingWonderState(TargetInfo targetInfo)
        {
            return new CollectingWonderBorealRogueTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetTauntedState(TargetInfo targetInfo)
        {
            return new TauntedBorealRogueTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetMeleeAggroState(TargetInfo targetInfo)
        {
            return new MeleeAggroBorealRogueTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetStateByTarget(TargetInfo fullScanTargetInfo)
        {
            // There is no scan result, so search again without forceScan.
            if (fullScanTargetInfo == null)
            {
                return GetLookingForTargetState();
            }

            // Only the target's kind matters here. TargetType is not read, so any result that is
            // not a collectable wonder becomes Orx tracking.
            return fullScanTargetInfo.Target is ICollectableWonderTarget ? 
                GetTrackingWonderTargetState(fullScanTargetInfo) : 
                GetTrackingOrxTargetState(fullScanTargetInfo);
        }

        /// <summary>
        /// Private, so it is reached only from GetStateByTarget.
        /// </summary>
        private IBorealTargetScanState GetTrackingWonderTargetState(TargetInfo targetInfo)
        {
            return new TrackingWonderBorealRogueTargetScanState(this, _context, targetInfo);
        }

        /// <summary>
        /// The fallback for every scan result that is not a wonder.
        /// </summary>
        private IBorealTargetScanState GetTrackingOrxTargetState(TargetInfo targetInfo)
        {
            return new TrackingOrxBorealRogueTargetScanState(this, _context, targetInfo);
        }
    }
}
