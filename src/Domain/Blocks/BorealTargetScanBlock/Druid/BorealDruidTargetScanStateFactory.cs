/*
 * Builds each druid scan state and gives it this factory and the shared druid context, so the
 * state can request its successor. Beyond the common states, it adds heal-tracking and
 * follow-tracking states. Its wonder, Orx and heal tracking creators are public, while follow
 * tracking stays private. GetStateByTarget maps a full-scan result to the next state.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid
{
    public class BorealDruidTargetScanStateFactory : IBorealTargetScanStateFactory
    {
        private readonly BorealDruidTargetScanContext _context;

        public BorealDruidTargetScanStateFactory(BorealDruidTargetScanContext context)
        {
            _context = context;
        }

        /// <summary>
        /// forceScan defaults to false. The block passes true, and GetStateByTarget relies on the
        /// default.
        /// </summary>
        public IBorealTargetScanState GetLookingForTargetState(bool forceScan = false)
        {
            return new LookingForTargetBorealDruidTargetScanState(this, _context, forceScan);
        }

        public IBorealTargetScanState GetInactiveState()
        {
            return new InactiveBorealDruidTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetShoppingState()
        {
            return new ShoppingBorealDruidTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetRelicDeliveryState()
        {
            return new RelicDeliveryBorealDruidTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetCollectingWonderState(TargetInfo targetInfo)
        {
            return new CollectingWonderBorealDruidTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetTrackingWonderTargetState(TargetInfo targetInfo)
        {
            return new TrackingWonderBorealDruidTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetTrackingOrxTargetState(TargetInfo targetInfo)
        {
            return new TrackingOrxBorealDruidTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetTauntedState(TargetInfo targetInfo)
        {
            return new TauntedBorealDruidTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetMeleeAggroState(TargetInfo targetInfo)
        {
            return new MeleeAggroBorealDruidTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetTrackingHealTargetState(TargetInfo targetInfo)
        {
            return new TrackingHealTargetBorealDruidTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetStateByTarget(TargetInfo fullScanTargetInfo)
        {
            // The scan is empty, so return to searching without a forced scan.
            if (fullScanTargetInfo == null)
            {
                return GetLookingForTargetState();
            }

            // TargetType is checked before the target's kind, so a heal-typed result that is also
            // a collectable wonder still goes to heal tracking.
            if (fullScanTargetInfo.TargetType == TargetType.Heal)
            {
                return GetTrackingHealTargetState(fullScanTargetInfo);
            }

            // Follow is checked second, so a scan result with TargetType.Follow always produces a
            // new follow-tracking state.
            if (fullScanTargetInfo.TargetType == TargetType.Follow)
            {
                return GetTrackingFollowTargetState(fullScanTargetInfo);
            }

            // The remaining results split by kind: collectable wonders are tracked as wonders, and
            // everything else is tracked as an Orx target. For example, Heal wins over any kind,
            // and Follow wins over wonder.
            return fullScanTargetInfo.Target is ICollectableWonderTarget ? 
                GetTrackingWonderTargetState(fullScanTargetInfo) : 
                GetTrackingOrxTargetState(fullScanTargetInfo);
        }

        /// <summary>
        /// Private, so follow tracking is entered only through GetStateByTarget.
        /// </summary>
        private IBorealTargetScanState GetTrackingFollowTargetState(TargetInfo targetInfo)
        {
            return new TrackingFollowTargetBorealDruidTargetScanState(this, _context, targetInfo);
        }
    }
}
