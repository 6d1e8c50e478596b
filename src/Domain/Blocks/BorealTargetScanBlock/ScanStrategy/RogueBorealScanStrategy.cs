/*
 * Picks a rogue's target by fixed priority: a collectable first, then an attack target. After that
 * come two fallback searches bounded by the wonder scan range, one for a collectable and one for a
 * wonder target. Unlike the earlier helpers, the fallbacks are centred on the unit's camp, not the
 * unit itself. Null means every search failed.
 */
using global::Orx.Core.Domain.Helpers;
using global::Orx.Core.Domain.Interfaces;
using global::Orx.Core.Domain.Messengers;
using global::Orx.Core.Domain.Units;
using global::Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.ScanStrategy
{
    public class RogueBorealScanStrategy: IBorealScanStrategy
    {
        private readonly IBorealUnit               _borealUnit;
        private readonly WonderTargetObserver      _wonderTargetObserver;
        private readonly ITargetObserver           _targetObserver;
        private readonly IRelicSlotObserver        _relicSlotObserver;
        
        public RogueBorealScanStrategy(IBorealTargetScanContext context)
        {
            _borealUnit           = context.BorealUnit;
            _targetObserver       = context.TargetObserver;
            _wonderTargetObserver = context.WonderTargetObserver;
            _relicSlotObserver    = context.RelicSlotObserver;
        }
        
        public TargetInfo GetTargetOnFullScan()
        {
            if (BorealScanStrategyHelper.TryGetCollectableTargetForBoreal(_borealUnit, _wonderTargetObserver, _relicSlotObserver, out var targetInfo))
            {
                return targetInfo;
            }
            
            if (BorealScanStrategyHelper.TryGetAttackTargetForBoreal(_borealUnit, _targetObserver, out targetInfo))
            {
                return targetInfo;
            }

            // Both fallbacks measure from the camp position using the wonder scan range attribute,
            // so a rogue far from camp can still pick targets near camp.
            var wonderScanRange = _borealUnit.GetAttributeValue<float>(AttributeEnum.WonderScanRange);
            var position = _borealUnit.Camp.Position;

            // Relics are filtered by the helper's IgnoreRelics result, the same rule the
            // collectable helper applies.
            if (_wonderTargetObserver.TryGetNearestCollectableTarget(_borealUnit.Id, wonderScanRange, position, out var collectTarget, out var collectTargetDistance,
                                                                     BorealScanStrategyHelper.IgnoreRelics(_borealUnit, _relicSlotObserver)))
            {
                return new TargetInfo(collectTarget, collectTargetDistance, TargetType.Collectable);
            }
        
            // A wonder found here is returned as an Attack target.
            if (_targetObserver.TryGetNearestWonderTarget(wonderScanRange, position, out var attackTarget, out var attackTargetDistance)) 
            {
                return new TargetInfo(attackTarget, attackTargetDistance, TargetType.Attack); 
            }
            
            return null;
        }
    }
}
