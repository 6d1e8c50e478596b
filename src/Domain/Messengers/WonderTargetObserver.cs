/*
 * Registry of collectable wonder targets, split into a contract list and a regular list that share
 * one id set. The id set keeps registrations unique across both lists, and the Move methods shift
 * targets between the lists without touching it. The nearest-target query searches contract
 * targets first with no distance cap. It falls back to regular targets within the given range.
 * Within each pass, higher priority beats distance, relics can be excluded, and targets reserved
 * by another entity are skipped.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Messengers
{
    public class WonderTargetObserver
    {
        /// <summary>
        /// Holds the ids of targets in both lists, so HasTargets and TargetExists cover contract
        /// and regular targets alike.
        /// </summary>
        private readonly HashSet<Guid> _allTargetIds;
        private readonly List<ICollectableWonderTarget> _contractCollectableTargets;
        private readonly List<ICollectableWonderTarget> _collectableTargets;

        public bool HasTargets => _allTargetIds.Count > 0;

        public WonderTargetObserver()
        {
            _allTargetIds = new HashSet<Guid>();
            _contractCollectableTargets = new List<ICollectableWonderTarget>();
            _collectableTargets = new List<ICollectableWonderTarget>();
        }

        /// <summary>
        /// A target whose id is already registered is ignored, so it stays in the list chosen at
        /// its first registration.
        /// </summary>
        public void RegisterTarget(ICollectableWonderTarget target, bool isContractTarget = false)
        {
            if (!_allTargetIds.Add(target.Id))
            {
                return;
            }
            
            if (isContractTarget)
            {
                _contractCollectableTargets.Add(target);
            }
            else
            {
                _collectableTargets.Add(target);
            }
        }

        public void DeleteTarget(ICollectableWonderTarget target)
        {
            if (!_allTargetIds.Remove(target.Id))
            {
                return;
            }

            // The target's list is not recorded, so it is removed from both; removal from the list
            // that does not hold it does nothing.
            _contractCollectableTargets.Remove(target);
            _collectableTargets.Remove(target);
        }

        /// <summary>
        /// Moves only targets currently in the regular list; the reverse method mirrors this for
        /// contract targets.
        /// </summary>
        public void MoveToContractTargets(ICollectableWonderTarget target)
        {
            if (!_collectableTargets.Remove(target))
            {
                return;
            }

            _contractCollectableTargets.Add(target);
        }
        
        public void MoveFromContractTargets(ICollectableWonderTarget target)
        {
            if (!_contractCollectableTargets.Remove(target))
            {
                return;
            }

            _collectableTargets.Add(target);
        }

        public bool TargetExists(ITarget target)
        {
            return _allTargetIds.Contains(target.Id);
        }

        public bool TryGetNearestCollectableTarget(Guid callerEntityId, float range, Vector2 position,
            out ICollectableWonderTarget nearestCollectableWonderTarget, out float distanceToNearestCollectableTarget,
            bool ignoreRelics = false, ICollectableContract currentContract = null)
        {
            // The first pass covers contract targets with float.MaxValue as its cutoff, so any
            // distance qualifies, and it is seeded with the current contract's target.
            var result = TryGetNearestCollectableTargetInner(
                callerEntityId,
                float.MaxValue,
                position,
                out nearestCollectableWonderTarget,
                out distanceToNearestCollectableTarget,
                ignoreRelics,
                _contractCollectableTargets,
                currentContract);

            if (result)
            {
                return true;
            }

            // The fallback pass gets no contract, so it starts from priority 0 and uses range as
            // the distance cutoff.
            result = TryGetNearestCollectableTargetInner(
                callerEntityId, 
                range, 
                position,
                out nearestCollectableWonderTarget,
                out distanceToNearestCollectableTarget,
                ignoreRelics,
                _collectableTargets);
            return result;
        }

        private static bool TryGetNearestCollectableTargetInner(Guid callerEntityId, float range, Vector2 position,
            out ICollectableWonderTarget nearestCollectableWonderTarget,
            out float distanceToNearestCollectableTarget,
            bool ignoreRelics,
            List<ICollectableWonderTarget> collectableTargets,
            ICollectableContract currentContract = null)
        {
            var currentTarget = currentContract?.GetCollectableContractTarget();
            
            // ignore contract relics as well
            if (currentTarget?.WonderType == WonderType.Relic && ignoreRelics)
            {
                currentTarget = null;
            }
            
            // Without a seed target, the baseline priority is 0 and the starting distance is the
            // cutoff.
            var currentTargetPriority = currentTarget?.Priority ?? 0;
            // A seed sets the distance to beat as its own distance, so only same-priority
            // candidates closer than the seed replace it.
            distanceToNearestCollectableTarget = currentTarget != null ? Vector2.Distance(position, currentTarget.AimPosition) : range;
            nearestCollectableWonderTarget = currentTarget;
            foreach (var collectableWonderTarget in collectableTargets)
            {
                var collectableTargetPriority = collectableWonderTarget.Priority;
                // Lower-priority candidates are never chosen, whatever their distance.
                if (collectableTargetPriority < currentTargetPriority)
                {
                    continue;
                }

                if (ignoreRelics &&
                    collectableWonderTarget.CollectableWonder.Type == WonderType.Relic)
                {
                    continue;
                }

                // A target reserved by the caller itself stays eligible; only reservations held by
                // another entity exclude it.
                if (collectableWonderTarget.CollectableWonder.IsReserved(out var reservedId) &&
                    callerEntityId != reservedId)
                {
                    continue;
                }
                // A higher priority wins at any distance, even beyond the cutoff, and resets the
                // distance to beat to that target's distance.
                if (collectableTargetPriority > currentTargetPriority)
                {
                    currentTargetPriority = collectableTargetPriority;
                    distanceToNearestCollectableTarget = Vector2.Distance(position, collectableWonderTarget.AimPosition);
                    nearestCollectableWonderTarget = collectableWonderTarget;
                }
                else
                {
                    var distanceToCollectableTarget = Vector2.Distance(position, collectableWonderTarget.AimPosition);
                    // With range 10 and all priorities 0, candidates at 8, 12 and 5 give 8 first,
                    // reject 12, then choose 5. Equal distances keep the earlier candidate.
                    if (distanceToCollectableTarget >= distanceToNearestCollectableTarget)
                    {
                        continue;
                    }

                    distanceToNearestCollectableTarget = distanceToCollectableTarget;
                    nearestCollectableWonderTarget = collectableWonderTarget;
                }
            }

            // True when either a seed target survived or some candidate was picked.
            return nearestCollectableWonderTarget != null;
        }
    }
}
