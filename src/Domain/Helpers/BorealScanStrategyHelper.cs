/*
 * Picks scan targets for boreal units: a collectable wonder target from WonderTargetObserver, an
 * attack target from ITargetObserver, or the closer of the two. Every finder returns a TargetInfo
 * tagged Collectable or Attack, and IgnoreRelics decides for each collectable search, from the
 * shared relic slot state, whether relics may be chosen.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Helpers
{
    public static class BorealScanStrategyHelper
    {
        /// <summary>
        /// Searches around the unit's camp, not the unit itself, within its WonderScanRange
        /// attribute; both searches share that range and centre.
        /// </summary>
        public static bool TryGetNearestWonderTargetInWonderScanRange(WonderTargetObserver wonderTargetObserver,
            ITargetObserver targetObserver,
            IBorealUnit borealUnit, IRelicSlotObserver relicSlotObserver, out TargetInfo targetInfo)
        {
            float range = borealUnit.GetAttributeValue<float>(AttributeEnum.WonderScanRange);
            Vector2 campPosition = borealUnit.Camp.Position;
            bool hasNearestTarget =
                wonderTargetObserver.TryGetNearestCollectableTarget(borealUnit.Id, range, campPosition,
                    out var collectableWonderTarget,
                    out float collectableDistance,
                    ignoreRelics: IgnoreRelics(borealUnit, relicSlotObserver));
            bool hasNearestEnemy =
                targetObserver.TryGetNearestWonderTarget(range, campPosition, out var nearestWonderTarget,
                    out float attackDistance);

            targetInfo = null;
            if (hasNearestTarget && hasNearestEnemy)
            {
                // The strict comparison gives ties to the attack target: with both at distance 5
                // an Attack TargetInfo is returned.
                if (collectableDistance < attackDistance)
                {
                    targetInfo = new TargetInfo(collectableWonderTarget, collectableDistance, TargetType.Collectable);
                }
                else
                {
                    targetInfo = new TargetInfo(nearestWonderTarget, attackDistance, TargetType.Attack);
                }
            }
            else if (hasNearestTarget)
            {
                targetInfo = new TargetInfo(collectableWonderTarget, collectableDistance, TargetType.Collectable);
            }
            else if (hasNearestEnemy)
            {
                targetInfo = new TargetInfo(nearestWonderTarget, attackDistance, TargetType.Attack);
            }

            // targetInfo stays null, and the result false, only when neither search found
            // anything.
            return targetInfo != null;
        }

        /// <summary>
        /// Searches around the unit's own position within AgrRange; the contract is passed only
        /// when it is an ICollectableContract, otherwise the cast yields null.
        /// </summary>
        public static bool TryGetCollectableTargetForBoreal(IBorealUnit borealUnit,
            WonderTargetObserver wonderTargetObserver,
            IRelicSlotObserver relicSlotObserver,
            out TargetInfo targetInfo)
        {
            targetInfo = null;
            bool hasCollectableTarget = wonderTargetObserver.TryGetNearestCollectableTarget(borealUnit.Id,
                borealUnit.AgrRange, borealUnit.Position,
                out var collectableWonderTarget,
                out var distance,
                ignoreRelics: IgnoreRelics(borealUnit, relicSlotObserver),
                currentContract: borealUnit.Contract as Domain.Contracts.ICollectableContract);

            if (hasCollectableTarget)
            {
                targetInfo = new TargetInfo(collectableWonderTarget, distance, TargetType.Collectable);
            }

            return hasCollectableTarget;
        }

        /// <summary>
        /// Takes the best nearest target within AgrRange around the unit, with the default scan
        /// filter and the unit's contract when it is an attack contract; a null target yields
        /// false.
        /// </summary>
        public static bool TryGetAttackTargetForBoreal(IBorealUnit borealUnit, ITargetObserver targetObserver,
            out TargetInfo targetInfo)
        {
            targetInfo = null;
            var target = targetObserver.GetBestNearestTarget(borealUnit, borealUnit.AgrRange, borealUnit.Position,
                false, out float distance, TargetScanFilterType.Default,
                borealUnit.Contract as Domain.Contracts.IAttackContract<Domain.Interfaces.IAttackContractTarget>);

            if (target != null)
            {
                targetInfo = new TargetInfo(target, distance, TargetType.Attack);
            }

            return targetInfo != null;
        }

        /// <summary>
        /// Relics are ignored only when every relic slot is taken and this unit holds no reserved
        /// slot, so a unit that already reserved a slot may still go for relics.
        /// </summary>
        public static bool IgnoreRelics(IBorealUnit borealUnit, IRelicSlotObserver relicSlotObserver)
        {
            if (relicSlotObserver.HasEmptySlots)
            {
                return false;
            }
            
            if (borealUnit.ReservedRelicSlot != null)
            {
                return false;
            }
            
            return true;
        }
    }
}
