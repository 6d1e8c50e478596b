/*
 * Creates every scan state for a default boreal unit and passes each one this factory and the
 * shared context, so a state can ask for its successor. Each call returns a new instance.
 * GetStateByTarget turns the result of a full scan into the matching tracking state, or sends the
 * unit back to searching when the scan found nothing.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal.States;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal
{
    public class DefaultBorealTargetScanStateFactory : IBorealTargetScanStateFactory
    {
        private readonly DefaultBorealTargetScanContext _context;

        public DefaultBorealTargetScanStateFactory(DefaultBorealTargetScanContext context)
        {
            _context = context;
        }

        /// <summary>
        /// forceScan defaults to false. The block's own overrides pass true, while GetStateByTarget
        /// relies on the default.
        /// </summary>
        public IBorealTargetScanState GetLookingForTargetState(bool forceScan = false)
        {
            return new LookingForTargetDefaultBorealTargetScanState(this, _context, forceScan);
        }

        public IBorealTargetScanState GetInactiveState()
        {
            return new InactiveDefaultBorealTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetShoppingState()
        {
            return new ShoppingDefaultBorealTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetRelicDeliveryState()
        {
            return new RelicDeliveryDefaultBorealTargetScanState(this, _context);
        }

        public IBorealTargetScanState GetCollectingWonderState(TargetInfo targetInfo)
        {
            return new CollectingWonderDefaultBorealTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetTauntedState(TargetInfo targetInfo)
        {
            return new TauntedDefaultBorealTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetMeleeAggroState(TargetInfo targetInfo)
        {
            return new MeleeAggroDefaultBorealTargetScanState(this, _context, targetInfo);
        }

        public IBorealTargetScanState GetStateByTarget(TargetInfo fullScanTargetInfo)
        {
            // The scan found no target, so return to searching without forceScan.
            if (fullScanTargetInfo == null)
            {
                return GetLookingForTargetState();
            }

            // A collectable wonder gets the wonder-tracking state, and every other target is
            // tracked as an Orx target whatever its TargetType. For example, a scan that returns a
            // non-wonder target yields TrackingOrx.
            return fullScanTargetInfo.Target is ICollectableWonderTarget ? 
                GetTrackingWonderTargetState(fullScanTargetInfo) : 
                GetTrackingOrxTargetState(fullScanTargetInfo);
        }

        /// <summary>
        /// Private, so tracking states are reached only through GetStateByTarget.
        /// </summary>
        private IBorealTargetScanState GetTrackingWonderTargetState(TargetInfo targetInfo)
        {
            return new TrackingWonderDefaultBorealTargetScanState(this, _context, targetInfo);
        }

        private IBorealTargetScanState GetTrackingOrxTargetState(TargetInfo targetInfo)
        {
            return new TrackingOrxDefaultBorealTargetScanState(this, _context, targetInfo);
        }
    }
}
