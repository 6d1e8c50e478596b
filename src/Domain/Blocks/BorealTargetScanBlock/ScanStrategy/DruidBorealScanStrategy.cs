/*
 * Picks a druid's target by fixed priority: an ally to heal, then an attack target, then a combat
 * unit to follow, then a collectable, then a wonder target within wonder scan range. Each step
 * returns on its first hit, so lower-priority observers are not queried. Null means no category
 * produced a target. All collaborators are taken once from the scan context in the constructor.
 */
using global::Orx.Core.Domain.Contracts;
using global::Orx.Core.Domain.Helpers;
using global::Orx.Core.Domain.Interfaces;
using global::Orx.Core.Domain.Messengers;
using global::Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.ScanStrategy
{
    public class DruidBorealScanStrategy : IBorealScanStrategy
    {
        private readonly BorealDruidUnit           _borealDruidUnit;
        private readonly ITargetObserver           _targetObserver;
        private readonly WonderTargetObserver      _wonderTargetObserver;
        private readonly IBorealCombatObserver     _borealCombatObserver;
        private readonly IRelicSlotObserver        _relicSlotObserver;
        
        public DruidBorealScanStrategy(IBorealTargetScanContext context) 
        { 
            // The cast throws InvalidCastException if the context holds a unit that is not a
            // BorealDruidUnit.
            _borealDruidUnit      = (BorealDruidUnit) context.BorealUnit; 
            _targetObserver       = context.TargetObserver;
            _wonderTargetObserver = context.WonderTargetObserver;
            _borealCombatObserver = context.BorealCombatObserver; 
            _relicSlotObserver = context.RelicSlotObserver;
        }
        
        public TargetInfo GetTargetOnFullScan()
        {
            // The heal search is bounded by the druid's AgrRange around its own position. The
            // contract is passed through `as`, so it becomes null when the druid's contract is not
            // an IAttackContract.
            if (_targetObserver.GetNearestHealTarget(_borealDruidUnit, _borealDruidUnit.AgrRange, _borealDruidUnit.Position,
                     out var healTarget, out var healTargetDistance,  null, _borealDruidUnit.GetContract() as IAttackContract))
            {
                return new TargetInfo(healTarget, healTargetDistance, TargetType.Heal);
            }


            if (BorealScanStrategyHelper.TryGetAttackTargetForBoreal(_borealDruidUnit, _targetObserver, out var targetInfo))
            {
                return targetInfo;
            }

            // The follow search is based only on the druid's current position.
            if (_borealCombatObserver.TryGetTargetToFollow(_borealDruidUnit.Position, out var followTarget,
                    out var followTargetDistance))
            {
                return new TargetInfo(followTarget, followTargetDistance, TargetType.Follow);
            }
            
            if (BorealScanStrategyHelper.TryGetCollectableTargetForBoreal(_borealDruidUnit, _wonderTargetObserver, _relicSlotObserver, out targetInfo))
            {
                return targetInfo;
            }
            
            if (BorealScanStrategyHelper.TryGetNearestWonderTargetInWonderScanRange(_wonderTargetObserver, _targetObserver, _borealDruidUnit, _relicSlotObserver, out targetInfo))
            {
                return targetInfo;
            }
            // Reached only when all five searches fail.
            return null;
        }
    }
}
