/*
 * Keeps a follower count for each registered combat unit so callers can pick the least-followed
 * target. A unit enters with a count of zero. A caller asks TryGetTargetToFollow for a target,
 * then calls StartFollow on it and StopFollow when it stops following. Delete drops the unit
 * together with its count. Counts change only through StartFollow and StopFollow, and only for
 * units that are still registered.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Units;
using UnityEngine;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Tracks combat targets and how many followers each has, so followers spread across targets.
    /// </summary>
    public class BorealCombatObserver : IBorealCombatObserver
    {
        private readonly Dictionary<IBorealUnit, int> _borealCombatantsWithFollowerCount;

        public BorealCombatObserver()
        {
            _borealCombatantsWithFollowerCount = new Dictionary<IBorealUnit, int>();
        }

        public void Register(IBorealUnit borealUnit)
        {
            if (_borealCombatantsWithFollowerCount.ContainsKey(borealUnit))
            {
                return;
            }

            // Counts start at zero; registering an existing unit keeps its count.
            _borealCombatantsWithFollowerCount.Add(borealUnit, 0);
        }

        public void Delete(IBorealUnit borealUnit)
        {
            if (!_borealCombatantsWithFollowerCount.ContainsKey(borealUnit))
            {
                return;
            }

            // The count is dropped with the unit, so a unit that is deleted and registered again
            // starts back at zero followers.
            _borealCombatantsWithFollowerCount.Remove(borealUnit);
        }

        public bool CombatantExists(IBorealUnit target)
        {
            return _borealCombatantsWithFollowerCount.ContainsKey(target);
        }

        /// <summary>
        /// Picks the target with the fewest followers; on ties prefers one with a Contract, then
        /// the nearest. Returns false only when nothing is registered.
        /// </summary>
        public bool TryGetTargetToFollow(Vector2 callerPosition, out IBorealUnit bestTarget, out float distanceToBestTarget)
        {
            bestTarget = null;
            distanceToBestTarget = float.MaxValue;
            // Because this starts at int.MaxValue, the first entry whose count is below it always
            // takes the lower-count branch and sets bestTarget.
            var minFollowers = int.MaxValue;
            foreach (var kvp in _borealCombatantsWithFollowerCount)
            {
                var followerCount = kvp.Value;
                if (followerCount > minFollowers)
                {
                    continue;
                }
                if (followerCount < minFollowers)
                {
                    minFollowers = followerCount;
                    bestTarget = kvp.Key;
                    // A strictly lower count wins outright, even over a nearer target or one that
                    // has a Contract.
                    distanceToBestTarget = Vector2.Distance(callerPosition, kvp.Key.AimPosition);
                }
                else if (bestTarget?.Contract == null && kvp.Key.Contract != null)
                {
                    // On a tie where the current best has no Contract and this unit has one, the
                    // Contract holder wins whatever its distance.
                    bestTarget = kvp.Key;
                    distanceToBestTarget = Vector2.Distance(callerPosition, kvp.Key.AimPosition);
                }
                else if (bestTarget?.Contract == null || kvp.Key.Contract != null)
                {
                    // On a tie where both units have a Contract or neither does, the nearer one
                    // wins; a current best with a Contract is never replaced by a unit without
                    // one.
                    var distanceToKvpPair = Vector2.Distance(callerPosition, kvp.Key.AimPosition);
                    if (distanceToKvpPair < distanceToBestTarget)
                    {
                        bestTarget = kvp.Key;
                        distanceToBestTarget = distanceToKvpPair;
                    }
                }
            }

            return bestTarget != null;
        }

        public void StartFollow(IBorealUnit target)
        {
            if (_borealCombatantsWithFollowerCount.ContainsKey(target))
            {
                // Unregistered targets are ignored, so counts exist only for registered units.
                _borealCombatantsWithFollowerCount[target]++;
            }
        }

        public void StopFollow(IBorealUnit target)
        {
            if (_borealCombatantsWithFollowerCount.ContainsKey(target))
            {
                // The count is not clamped at zero, and a negative count ranks before every zero
                // count in TryGetTargetToFollow.
                _borealCombatantsWithFollowerCount[target]--;
            }
        }
    }
}
