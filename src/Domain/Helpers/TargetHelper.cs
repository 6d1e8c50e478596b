/*
 * Picks one target for an attacker or healer from candidate lists. GetNearestTarget scans by
 * distance within a range and can prefer the lowest-health, highest-health or most wounded alive
 * target, with distance breaking ties. GetPriorityNearestAttackContractTarget ranks
 * attack-contract targets by priority first and distance second, then lets the nearest target of
 * the current contract win a tie in priority. The heal variant picks the most wounded in-range
 * contract participant other than the healer. Each method reports the chosen distance through
 * bestDistance.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Helpers
{
    public static class TargetHelper
    {
        public static TTarget GetNearestTarget<TTarget>(Vector2 position, float range, bool ignoreInvisible, out float bestDistance, TargetScanFilterType filter, IList<TTarget> targets,
            HashSet<Guid> blackList = null, Guid? excludedSelfId = null)
            where TTarget : class, ITarget
        {
            // Starting at range means the plain distance test below accepts only targets strictly
            // nearer than range; when nothing is chosen, the caller gets range back.
            bestDistance = range;

            int count = targets.Count;

            if (count == 0)
            {
                return null;
            }

            TTarget nearestTarget = null;
            // Running best values per filter, of which only the one matching the filter is
            // updated. int.MaxValue and 0 let the first in-range alive target beat the start
            // value, unless its health equals it.
            int minCurrentHealth = int.MaxValue;
            int minHealth = int.MaxValue;
            int maxHealth = 0;
            
            for (int i = 0; i < count; i++)
            {
                TTarget target = targets[i];
                
                if (excludedSelfId.HasValue &&
                    target.Id == excludedSelfId)
                {
                    continue;
                }
                
                if (blackList != null &&
                    blackList.Contains(target.Id))
                {
                    continue;
                }

                if (!ignoreInvisible &&
                    target is IInvisibleEntity invisibleEntity &&
                    invisibleEntity.IsInvisible)
                {
                    continue;
                }

                // Targets that are not alive entities, and any filter not listed, go to the plain
                // distance test, where they compete against whichever target is currently chosen.
                if (target is IAliveEntity aliveEntity)
                {
                    switch (filter)
                    {
                        // Higher health is skipped. Lower health within range becomes the new pick
                        // and resets bestDistance to its own distance, and equal health breaks out
                        // to the distance test. For example, with range 10, A at health 50 and
                        // distance 8, and B at health 50 and distance 5: A sets the minimum, then
                        // B ties and wins because 5 < 8.
                        case TargetScanFilterType.MinHealth:
                            if (aliveEntity.Health > minHealth)
                            {
                                continue;
                            }
                            else if (aliveEntity.Health < minHealth)
                            {
                                // A lower-health target that is out of range is skipped without
                                // changing the minimum.
                                if (!IsInRange(position, target.AimPosition, range, out float distance))
                                {
                                    continue;
                                }

                                minHealth = aliveEntity.Health;
                                bestDistance = distance;
                                nearestTarget = target;
                                continue;
                            }

                            break;
                        case TargetScanFilterType.MaxHealth:
                            // Mirror of MinHealth; a target whose health equals the start value 0
                            // goes straight to the distance test.
                            if (aliveEntity.Health < maxHealth)
                            {
                                continue;
                            }
                            else if (aliveEntity.Health > maxHealth)
                            {
                                if (!IsInRange(position, target.AimPosition, range, out float distance))
                                {
                                    continue;
                                }

                                maxHealth = aliveEntity.Health;
                                bestDistance = distance;
                                nearestTarget = target;
                                continue;
                            }

                            break;
                        case TargetScanFilterType.DamagedWithMinCurrentHealth:
                            int currentHealth = aliveEntity.CurrentHealth;

                            // Undamaged targets are never picked under this filter, whatever their
                            // distance.
                            if (currentHealth == aliveEntity.Health ||
                                currentHealth > minCurrentHealth)
                            {
                                continue;
                            }
                            else if (currentHealth < minCurrentHealth)
                            {
                                if (!IsInRange(position, target.AimPosition, range, out float distance))
                                {
                                    continue;
                                }

                                minCurrentHealth = currentHealth;
                                bestDistance = distance;
                                nearestTarget = target;
                                continue;
                            }

                            break;
                    }
                }

                // For health ties the current pick was in range, so any nearer tie is in range
                // too.
                float newDistance = Vector2.Distance(position, target.AimPosition);

                if (newDistance < bestDistance)
                {
                    bestDistance = newDistance;
                    nearestTarget = target;
                }
            }

            return nearestTarget;
        }

        public static TTarget GetPriorityNearestAttackContractTarget<TTarget>
        (
            Vector2 position,
            out float bestDistance,
            List<TTarget> targets,
            IAttackContract<TTarget> currentContract,
            Func<ITarget, bool> targetExists
        )
        where TTarget : class, IAttackContractTarget
        {
            // Range is not checked here, and targetExists is applied only to the contract's own
            // targets.
            TTarget result = null;
            bestDistance = float.MaxValue;
            
            // With no contract, every priority from 0 upward qualifies; a contract raises the
            // floor to its own priority.
            int priority = currentContract?.Priority ?? 0;
            
            int count = targets.Count;
            if(count > 0)
            {
                for(int i = 0; i < count; i++)
                {
                    TTarget target = targets[i];

                    if(target.Priority < priority)
                        continue;

                    // A higher priority wins whatever its distance and raises the floor, so later
                    // targets must match it.
                    if(target.Priority > priority)
                    {
                        priority = target.Priority;
                        bestDistance = Vector2.Distance(position, target.AimPosition);
                        result = target;
                        continue;
                    }

                    float distance = Vector2.Distance(position, target.AimPosition);
                    if(distance >= bestDistance)
                        continue;

                    bestDistance = distance;
                    result = target;
                }
            }
            
            // The contract's targets are considered only when nothing outranked the contract. For
            // example, with contract priority 2, a priority-2 target at distance 6 and a contract
            // target at distance 4, the contract target wins; a priority-3 target would have kept
            // the contract targets out.
            if(currentContract != null &&
                (result == null || result.Priority == currentContract.Priority)
            )
            {
                TTarget nearestContractTarget = GetNearestTarget(position, out float contractTargetDistance, currentContract.GetContractTargets(), targetExists);

                if(nearestContractTarget != null && contractTargetDistance < bestDistance)
                {
                    bestDistance = contractTargetDistance;
                    result = nearestContractTarget;
                }
            }
                
            return result;
        }

        public static IHealTarget GetNearestContractParticipantHealTarget(Vector2 position, Guid healSourceId, float range,
            IEnumerable<IHealTarget> contractParticipants, Func<ITarget, bool> targetExists, out float bestDistance)
        {
            // Damaged participants compete by current health first. A tie replaces the pick only
            // when it is nearer, and since the pick is in range, so is the nearer tie.
            bestDistance = float.MaxValue;

            IHealTarget nearestTarget = null;
            int minCurrentHealth = int.MaxValue;

            foreach (IHealTarget participant in contractParticipants)
            {
                if (!targetExists(participant))
                {
                    continue;
                }

                // The healer never picks itself.
                if (healSourceId == participant.Id)
                {
                    continue;
                }

                int currentHealth = participant.CurrentHealth;

                // Participants at full health need no heal and are skipped.
                if (currentHealth == participant.Health ||
                    currentHealth > minCurrentHealth)
                {
                    continue;
                }

                if (currentHealth < minCurrentHealth)
                {
                    if (IsInRange(position, participant.AimPosition, range, out float distance))
                    {
                        minCurrentHealth = currentHealth;
                        bestDistance = distance;
                        nearestTarget = participant;
                    }

                    continue;
                }

                float newDistance = Vector2.Distance(position, participant.AimPosition);

                if (newDistance < bestDistance)
                {
                    bestDistance = newDistance;
                    nearestTarget = participant;
                }
            }

            return nearestTarget;

        }

        static T GetNearestTarget<T>(Vector2 position, out float bestDistance, IEnumerable<T> targets, Func<ITarget, bool> targetExists)
            where T : class, ITarget
        {
            // There is no range limit; the method returns null and float.MaxValue when no target
            // exists.
            bestDistance = float.MaxValue;

            T nearestTarget = null;

            foreach (T target in targets)
            {
                if(!targetExists(target))
                    continue;
                
                float distance = Vector2.Distance(position, target.AimPosition);

                if(distance >= bestDistance)
                    continue;
                                
                bestDistance = distance;
                nearestTarget = target;
            }

            return nearestTarget;
        }

        static bool IsInRange(Vector2 position, Vector2 targetPosition, float range, out float distance)
        {
            distance = Vector2.Distance(position, targetPosition);

            // This test is inclusive, while the distance test in GetNearestTarget is strict.
            return distance <= range;
        }
    }
}
