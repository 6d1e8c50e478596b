/*
 * Applies heals in three ways. ArrowHeal only publishes an event, while HealTarget and
 * HealAtPosition both go through HealInner. A positive AoeRange heals every target the observer
 * finds within that radius, except the heal source itself. Otherwise HealInner heals the given
 * target directly, or the nearest target within 0.25 units of the point.
 */
using System.Buffers;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using UnityEngine;

namespace Orx.Core.Domain.Services
{
    public class HealService : IHealService
    {
        /// <summary>
        /// Search radius used only when no target is supplied and AoeRange is zero or negative.
        /// </summary>
        const float HealDetectRange = .25F;
        readonly TargetObserverWithTaunt _targetObserver;
        readonly MissionMessenger _missionMessenger;

        public HealService(
            TargetObserverWithTaunt targetObserver,
            MissionMessenger missionMessenger
            )
        {
            _targetObserver = targetObserver;
            _missionMessenger = missionMessenger;
        }

        /// <summary>
        /// No health changes here: the event carries the heal info, the target, the healer's unit
        /// type and the direction from the healer's position to the target's aim point.
        /// </summary>
        public void ArrowHeal(IUnit healingUnit, IHealTarget healTarget, IArrowHealInfo arrowHealInfo)
        {
            var direction = healingUnit.Position.GetDirection(healTarget.AimPosition);
            var healEventArgs = new UnitArrowHealEventArgs(arrowHealInfo, healTarget, healingUnit.Data.UnitType, direction);
            _missionMessenger.Invoke(healEventArgs);
        }

        public void HealTarget(IHealTarget healTarget, IHealInfo healInfo)
        {
            HealInner(healTarget.AimPosition, healInfo, healTarget);
        }

        public void HealAtPosition(Vector2 hitPosition, IHealInfo healInfo)
        {
            HealInner(hitPosition, healInfo);
        }

        void HealInner(Vector2 hitPosition, IHealInfo healInfo, IHealTarget healTarget = null)
        {
            // Example: AoeRange 1.5 heals everything within 1.5 units; AoeRange 0 falls through to
            // the single-target path with a 0.25 radius.
            var isAreaHeal = healInfo.AoeRange > 0F;
            var detectRange = isAreaHeal ? healInfo.AoeRange : HealDetectRange;
            if (isAreaHeal)
            {
                // The pooled array can be longer than requested, so only the first foundTargetsNum
                // entries are read. A supplied healTarget is not used in this branch; only the
                // search result counts.
                var healTargetsBuffer = ArrayPool<IHealTarget>.Shared.Rent(ListCapacity.MaxAoeTargetsCount);
                int foundTargetsNum = _targetObserver.GetNearestHealTargets(healInfo, detectRange, hitPosition,
                    ignoreInvisible: false, healTargetsBuffer);
                for (int i = 0; i < foundTargetsNum; i++)
                {
                    var nearestTarget = healTargetsBuffer[i];
                    // Ids are compared so that the heal source never heals itself through its own
                    // area heal.
                    if (nearestTarget.Id != healInfo.HealSource.Id)
                    {
                        nearestTarget.Heal(healInfo);
                    }
                }

                ArrayPool<IHealTarget>.Shared.Return(healTargetsBuffer);
                return;
            }

            // The || short-circuits, so a supplied target is healed without any search. Otherwise
            // the nearest target within 0.25 of the point is looked up, and if none is found
            // nothing happens.
            if (healTarget != null ||
                _targetObserver.GetNearestHealTarget(healInfo.HealSource, detectRange, hitPosition, out healTarget,
                    out _))
            {
                healTarget.Heal(healInfo);
            }
        }
    }
}
