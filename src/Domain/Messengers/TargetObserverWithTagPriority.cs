/*
 * Finds attack targets by tag for units that pick targets through their damage source's tag list.
 * Registered targets are kept by Id, and GetTargetsByTag builds per-tag TargetSet caches from that
 * registry on demand. RegisterTarget and DeleteTarget keep those caches current until a set
 * empties and is disposed. Nearest-target queries walk a damage source's tags in order and stop at
 * the first tag that yields a hit, so earlier tags take priority. The bulk queries fill
 * caller-supplied arrays instead of allocating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.TargetSets;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Messengers
{
	public class TargetObserverWithTagPriority : ITargetObserver
	{
		public int OrxCount => _allTargets.Count(x => !x.Value.IsOnPlayerSide);
		public IList<IAttackTarget> MissionObjectives => throw new NotSupportedException();
		public IEnumerable<IAttackTarget> AllOrxTargets => throw new NotSupportedException();

		private readonly Dictionary<Guid, IAttackTarget> _allTargets = new Dictionary<Guid, IAttackTarget>();
		/// <summary>
		/// A tag appears here only after some query has asked for it.
		/// </summary>
		private readonly Dictionary<string, TargetSet> _targetSetsByTag = new Dictionary<string, TargetSet>();

		public void RegisterTarget(IAttackTarget target)
		{
			// Targets without tags are not stored at all, so no query sees them and TargetExists
			// returns false for them.
			if (target.Tags == null || target.Tags.Length == 0) return;
			_allTargets.Add(target.Id, target);

			// Only tag sets that are already built need updating; a set built later picks the
			// target up from the registry.
			foreach (var pair in _targetSetsByTag)
				if (target.Tags.Contains(pair.Key)) pair.Value.Add(target);
		}

		public void DeleteTarget(IAttackTarget target)
		{
			_allTargets.Remove(target.Id);

			foreach (var tag in target.Tags)
			{
				if (!_targetSetsByTag.TryGetValue(tag, out var set)) continue;
				set.Remove(target);

				// An emptied set is disposed and dropped, and the next query for that tag rebuilds
				// it from the registry.
				if (!set.IsEmpty) continue;
				set.Dispose();
				_targetSetsByTag.Remove(tag);
			}
		}

		public void MoveToContractTargets(IAttackContractTarget target)
		{
			throw new NotSupportedException();
		}

		public void MoveFromContractTargets(IAttackContractTarget target)
		{
			throw new NotSupportedException();
		}

		public void UpdateTargetTaunt(IAttackTarget target)
		{
		}

		public void UpdateTargetIsMissionObjective(IAttackTarget target)
		{
		}

		public bool TargetExists(ITarget target)
		{
			var exists = _allTargets.ContainsKey(target.Id);
			return exists;
		}

		public int GetAllOrxTargets(IAttackTarget[] resultTargets)
		{
			var maxLen = resultTargets.Length;
			if (maxLen == 0) return 0;

			// i counts the filled slots and is the return value. Once it reaches the array length
			// the scan stops, so when there are more matches than slots, which targets fit depends
			// on dictionary enumeration order. The other array-filling queries follow the same
			// pattern.
			var i = 0;
			foreach (var pair in _allTargets)
			{
				if (pair.Value.IsOnPlayerSide) continue;

				i++;
				resultTargets[i - 1] = pair.Value;
				if (i >= maxLen) break;
			}

			return i;
		}

		public bool TryGetNearestWonderTarget(float wonderScanRange, Vector2 campPosition,
			out IAttackWonderTarget result, out float distance)
		{
			throw new NotSupportedException();
		}

		private TargetSet GetTargetsByTag(string tag)
		{
			if (_targetSetsByTag.TryGetValue(tag, out var resultSet)) return resultSet;

			// On a cache miss every registered target is scanned for the tag, and the resulting
			// set is cached for later queries.
			var disorganizedSet = new HashSet<IAttackTarget>();
			foreach (var target in _allTargets.Values)
				if (target.Tags.Contains(tag))
					disorganizedSet.Add(target);

			resultSet = new TargetSet(disorganizedSet);
			_targetSetsByTag.Add(tag, resultSet);

			return resultSet;
		}

		public IAttackTarget GetBestNearestTargetBySquad(ISquad squad, IDamageSource damageSource, float agrRange,
			Vector2 position, bool ignoreInvisible, out float bestDistance,
			TargetScanFilterType filter = TargetScanFilterType.Default)
		{
			IAttackTarget result = null;
			// bestDistance starts at the aggro range and is overwritten by each search that runs,
			// so it holds whatever the last search reported.
			bestDistance = agrRange;

			var targetTags = damageSource.TargetTags;
			for (int i = 0, length = targetTags.Length; i < length; i++)
			{
				var tag = targetTags[i];
				var isSquadTag = squad.Tags.Contains(tag);
				// A tag the squad itself carries is searched within the squad's own aims rather
				// than in the shared tag set.
				var targetsByTag = isSquadTag ? (ITargetSet) squad : GetTargetsByTag(tag);
				if (targetsByTag.Aims.Count == 0) continue;

				result = TargetHelper.GetNearestTarget(position, agrRange, ignoreInvisible, out bestDistance, filter,
					targetsByTag.Aims);
				// A squad tag ends the scan even with no hit, so lower-priority tags are never
				// tried after it. Example: with tags A then B, where A is not a squad tag and
				// yields nothing, B is searched next; if A were a squad tag, the method would
				// return null.
				if (result != null || isSquadTag) break;
			}

			return result;
		}

		public IAttackTarget GetBestNearestTarget(IDamageSource damageSource, float agrRange, Vector2 position,
			bool ignoreInvisible, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default,
			IAttackContract<IAttackContractTarget> currentContract = null)
		{
			IAttackTarget result = null;
			bestDistance = agrRange;

			var targetTags = damageSource.TargetTags;
			for (int i = 0, length = targetTags.Length; i < length; i++)
			{
				var tag = targetTags[i];
				var targetsByTag = GetTargetsByTag(tag);
				if (targetsByTag.Aims.Count == 0) continue;

				result = TargetHelper.GetNearestTarget(position, agrRange, ignoreInvisible, out bestDistance, filter,
					targetsByTag.Aims);
				// The first tag whose set yields a target wins, even if a later tag holds a closer
				// one.
				if (result != null) break;
			}

			return result;
		}

		public bool GetNearestTarget(IDamageInfo damageInfo, float range, Vector2 attackPosition, bool ignoreInvisible,
			out IAttackTarget result, HashSet<Guid> blackList = null)
		{
			result = null;

			// The side is chosen from the source alone: player-side sources search the set tagged
			// Orx and others search the set tagged Player. The source's TargetTags are not used
			// here.
			var tag = damageInfo.DamageSource.IsOnPlayerSide ? "Orx" : "Player";
			var targetSet = GetTargetsByTag(tag);

			if (targetSet.Aims.Count != 0)
				result = TargetHelper.GetNearestTarget(attackPosition, range, ignoreInvisible, out _,
					TargetScanFilterType.Default, targetSet.Aims, blackList);

			return result != null;
		}

		public IFollowTarget GetBestNearestFollowTarget(IHealSource healSource, float agrRange, Vector2 position,
			out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default)
		{
			throw new NotSupportedException();
		}

		public bool GetNearestHealTarget(IHealSource healSource, float range, Vector2 position,
			out IHealTarget result, out float distance, HashSet<Guid> blacklist = null,
			IAttackContract attackContract = null)
		{
			throw new NotSupportedException();
		}

		public int GetTargetsInsidePolygon(Vector3[] polygonPoints, IDamageInfo damageInfo, bool ignoreInvisible,
			IAttackTarget[] resultTargets)
		{
			var maxLen = resultTargets.Length;
			if (maxLen == 0) return 0;

			var i = 0;
			var targetTags = damageInfo.DamageSource.TargetTags;
			foreach (var pair in _allTargets)
			{
				if (!ignoreInvisible && pair.Value.IsInvisible) continue;

				var tags = pair.Value.Tags;
				if (!tags.CanBeAttackedBy(targetTags)) continue;

				var aimPosition = pair.Value.AimPosition;
				var point = MapHelper.ConvertV2ToV3(aimPosition);
				if (!point.IsInsidePolygon(polygonPoints)) continue;

				i++;
				resultTargets[i - 1] = pair.Value;
				if (i >= maxLen) break;
			}

			return i;
		}

		public int GetPlayerTargetsByLocations(HashSet<Point> locations, IAttackTarget[] resultTargets)
		{
			var maxLen = resultTargets.Length;
			if (maxLen == 0) return 0;

			var i = 0;
			foreach (var pair in _allTargets)
			{
				if (!pair.Value.IsOnPlayerSide) continue;
				// A target matches if its own location is in the set or, for a Tower, if any of
				// its locations is.
				if (!locations.Contains(pair.Value.Location) && !AttackTargetIsTowerInLocations(pair.Value, locations))
					continue;

				i++;
				resultTargets[i - 1] = pair.Value;
				if (i >= maxLen) break;
			}

			return i;
		}

		public int GetNearestTargets(IDamageInfo damageInfo, float range, Vector2 position, bool ignoreInvisible,
			IAttackTarget[] resultTargets)
		{
			var maxLen = resultTargets.Length;
			if (maxLen == 0) return 0;

			var targetTags = damageInfo.DamageSource.TargetTags;
			var damageSourceId = damageInfo.DamageSource.Id;

			var i = 0;
			foreach (var pair in _allTargets)
			{
				// The damage source is excluded by Id so it cannot select itself.
				if (pair.Key == damageSourceId) continue;

				if (!ignoreInvisible && pair.Value.IsInvisible) continue;

				var distance = Vector2.Distance(position, pair.Value.AimPosition);
				// Range is tested before tags. A target at exactly the range distance is kept,
				// since only greater distances are rejected.
				if (distance > range) continue;

				var tags = pair.Value.Tags;
				if (!tags.CanBeAttackedBy(targetTags)) continue;

				i++;
				resultTargets[i - 1] = pair.Value;
				if (i >= maxLen) break;
			}

			return i;
		}

		private bool AttackTargetIsTowerInLocations(IAttackTarget target, HashSet<Point> locations)
		{
			return target is Tower tower && tower.Locations.Any(locations.Contains);
		}
	}
}
