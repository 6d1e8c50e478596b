/*
 * Each full scan tries three helper searches in a fixed order and returns the first hit. The
 * observers are taken from the scan context once and shared by every search. Each helper reports
 * success with a bool and fills the same targetInfo out variable.
 */
using global::Orx.Core.Domain.Helpers;
using global::Orx.Core.Domain.Interfaces;
using global::Orx.Core.Domain.Messengers;
using global::Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.ScanStrategy
{
    /// <summary>
    /// Default priority: attack target first, then a collectable, then the nearest wonder in wonder
    /// scan range; null when nothing qualifies.
    /// </summary>
    public class DefaultBorealScanStrategy: IBorealScanStrategy
    {
        private readonly IBorealUnit               _borealUnit;
        private readonly WonderTargetObserver      _wonderTargetObserver;
        private readonly ITargetObserver           _targetObserver;
        private readonly IRelicSlotObserver        _relicSlotObserver;

        /// <summary>
        /// Observers are read once here, so replacing the context's properties later does not
        /// affect this strategy.
        /// </summary>
        public DefaultBorealScanStrategy(IBorealTargetScanContext context)
        {
            _borealUnit           = context.BorealUnit;
            _targetObserver       = context.TargetObserver;
            _wonderTargetObserver = context.WonderTargetObserver;
            _relicSlotObserver    = context.RelicSlotObserver;
        }
        
        
        public TargetInfo GetTargetOnFullScan()
        {
            // A found attack target ends the scan, so collectables and wonders are not searched
            // for in that case.
            if (BorealScanStrategyHelper.TryGetAttackTargetForBoreal(_borealUnit, _targetObserver, out var targetInfo))
            {
                return targetInfo;
            }

            // The out variable is reassigned by each helper call, so a failed earlier search
            // leaves nothing behind.
            if (BorealScanStrategyHelper.TryGetCollectableTargetForBoreal(_borealUnit, _wonderTargetObserver, _relicSlotObserver, out targetInfo))
            {
                return targetInfo;
            }
            
            if (BorealScanStrategyHelper.TryGetNearestWonderTargetInWonderScanRange(_wonderTargetObserver, _targetObserver, _borealUnit, _relicSlotObserver, out targetInfo))
            {
                return targetInfo;
            }
            // Null means no search qualified, and callers must handle an empty result.
            return null;
        }
    }
}
