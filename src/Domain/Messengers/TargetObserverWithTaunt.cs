/*
 * Keeps a registry of every attack target on both sides and answers the targeting queries that
 * units make against it. Registration puts each target into per-side lists by role (heal, follow,
 * taunt, default attack, mission objective, wonder, contract), with a set of ids blocking
 * duplicates. The move and update methods shift targets between those lists when their taunt,
 * contract or objective state changes. The query methods pick the opposing side's (or, for healing
 * and following, the own side's) lists and search them, taunt targets first.
 */
namespace Orx.Core.Domain.Messengers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Buildings;
	using Common;
	using Common.Extensions;
	using Contracts;
	using GameData.Enums;
	using Helpers;
	using Interfaces;
	using UnityEngine;

	public class TargetObserverWithTaunt : ITargetObserver
	{
		public int OrxCount => _allOrxTargets.Count;

		public IList<IAttackTarget> MissionObjectives => _playerMissionObjectiveTargets;

		public IEnumerable<IAttackTarget> AllOrxTargets => _allOrxTargets;

		/// <summary>
		/// Classification uses the target's flags as they are now; later changes must go through
		/// MoveToContractTargets, MoveFromContractTargets, UpdateTargetTaunt or
		/// UpdateTargetIsMissionObjective to keep the lists consistent.
		/// </summary>
		public void RegisterTarget(IAttackTarget target)
		{
			// HashSet.Add returns false for an id already registered, so registering the same
			// target twice changes nothing.
			if (_allTargetIds.Add(target.Id))
			{
				if (target.IsOnPlayerSide)
				{
					if (target is IHealTarget healTarget)
						_playerHealTargets.Add(healTarget);
					if (target is IFollowTarget followTarget)
						_playerFollowTargets.Add(followTarget);
					// A player-side target goes into exactly one of the taunt and default attack
					// lists.
					if (target.IsTaunt)
						_playerTauntTargets.Add(target);
					else _playerAttackTargets.Add(target);
					if (target.IsMissionObjective)
						_playerMissionObjectiveTargets.Add(target);
					_allPlayerTargets.Add(target);
				}
				else
				{
					if (target is IHealTarget healTarget)
						_orxHealTargets.Add(healTarget);
					if (target is IFollowTarget followTarget)
						_orxFollowTargets.Add(followTarget);
					if (target is IAttackWonderTarget wonderTarget)
						_wonderTargets.Add(wonderTarget);
					// An opponent-side target with a non-null contract goes only to the contract
					// list, not to the taunt or attack list, so contract targets are searched in
					// their own priority step.
					if (target is IAttackContractTarget contractTarget && contractTarget.GetContract() != null)
						_orxContractTargets.Add(contractTarget);
					else if (target.IsTaunt)
						_orxTauntTargets.Add(target);
					else
						_orxAttackTargets.Add(target);
					_allOrxTargets.Add(target);
				}
			}
		}

		public void DeleteTarget(IAttackTarget target)
		{
			// Only a target whose id was registered is removed; an unknown target leaves every
			// list untouched.
			if (_allTargetIds.Remove(target.Id))
			{
				if (target.IsOnPlayerSide)
				{
					if (target is IHealTarget healTarget)
						_playerHealTargets.Remove(healTarget);
					if (target is IFollowTarget followTarget)
						_playerFollowTargets.Remove(followTarget);
					if (target.IsTaunt)
						_playerTauntTargets.Remove(target);
					else _playerAttackTargets.Remove(target);
					if (target.IsMissionObjective)
						_playerMissionObjectiveTargets.Remove(target);
					_allPlayerTargets.Remove(target);
				}
				else
				{
					if (target is IHealTarget healTarget)
						_orxHealTargets.Remove(healTarget);
					if (target is IFollowTarget followTarget)
						_orxFollowTargets.Remove(followTarget);
					if (target is IAttackWonderTarget wonderTarget)
						_wonderTargets.Remove(wonderTarget);
					// The taunt or attack removal and the contract removal both run, because
					// List.Remove simply returns false when the target is absent, so it does not
					// matter which of the three lists holds it.
					if (target.IsTaunt)
						_orxTauntTargets.Remove(target);
					else _orxAttackTargets.Remove(target);
					if (target is IAttackContractTarget contractTarget)
						_orxContractTargets.Remove(contractTarget);
					_allOrxTargets.Remove(target);
				}
			}
		}

		public void MoveToContractTargets(IAttackContractTarget target)
		{
			if (!target.IsOnPlayerSide)
			{
				// The source list depends on the current taunt flag, so the target is only moved
				// if it is actually found there; this prevents adding it to the contract list
				// twice.
				var fromList = target.IsTaunt ? _orxTauntTargets : _orxAttackTargets;
				if (fromList.Remove(target))
					_orxContractTargets.Add(target);
			}
		}

		public void MoveFromContractTargets(IAttackContractTarget target)
		{
			if (!target.IsOnPlayerSide && _orxContractTargets.Remove(target))
			{
				var toList = target.IsTaunt ? _orxTauntTargets : _orxAttackTargets;
				toList.Add(target);
			}
		}

		/// <summary>
		/// Swaps a target between taunt and default attack lists only when it is found in the list
		/// it no longer belongs to; unregistered or contract targets are in neither list and are
		/// left alone.
		/// </summary>
		public void UpdateTargetTaunt(IAttackTarget target)
		{
			if (target.IsOnPlayerSide)
			{
				if (target.IsTaunt)
				{
					if (_playerAttackTargets.Remove(target))
						_playerTauntTargets.Add(target);
				}
				else if (_playerTauntTargets.Remove(target))
					_playerAttackTargets.Add(target);
			}
			else
			{
				if (target.IsTaunt)
				{
					if (_orxAttackTargets.Remove(target))
						_orxTauntTargets.Add(target);
				}
				else if (_orxTauntTargets.Remove(target))
					_orxAttackTargets.Add(target);
			}
		}

		/// <summary>
		/// Only targets in the player default attack list are added, so taunt and opponent-side
		/// targets never become mission objectives here.
		/// </summary>
		public void UpdateTargetIsMissionObjective(IAttackTarget target)
		{
			if (_playerAttackTargets.Contains(target))
				_playerMissionObjectiveTargets.Add(target);
		}

		public bool TargetExists(ITarget target)
		{
			return _allTargetIds.Contains(target.Id);
		}

		public IFollowTarget GetBestNearestFollowTarget(IHealSource healSource, float agrRange, Vector2 position, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default)
		{
			// Follow targets are searched on the healer's own side, excluding the healer itself by
			// id.
			var followTargets = healSource.IsOnPlayerSide ? _playerFollowTargets : _orxFollowTargets;
			return TargetHelper.GetNearestTarget(position, agrRange, true, out bestDistance, filter, followTargets, null, healSource.Id);
		}

		/// <summary>
		/// Taunt targets win whenever one is in range; with OnlyTaunt the search stops there,
		/// otherwise a player-side source tries contract targets before default attack targets,
		/// while an opponent-side source goes straight to default attack targets.
		/// </summary>
		public IAttackTarget GetBestNearestTarget(IDamageSource damageSource, float agrRange, Vector2 position, bool ignoreInvisible, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default,
			IAttackContract<IAttackContractTarget> currentContract = null)
		{
			if (damageSource.IsOnPlayerSide)
			{
				if (!TryGetNearestTargetInner(position, agrRange, ignoreInvisible, true, out bestDistance, out var result, filter, _orxTauntTargets) &&
					(filter != TargetScanFilterType.OnlyTaunt))
				{
					// When the fallback runs, bestDistance is overwritten by whichever search
					// produced the result.
					result = TargetHelper.GetPriorityNearestAttackContractTarget(position, out bestDistance, _orxContractTargets, currentContract, TargetExists) ??
						TargetHelper.GetNearestTarget(position, agrRange, ignoreInvisible, out bestDistance, filter, _orxAttackTargets);
				}
				return result;
			}
			else
			{
				if (!TryGetNearestTargetInner(position, agrRange, ignoreInvisible, true, out bestDistance, out var result, filter, _playerTauntTargets) &&
					(filter != TargetScanFilterType.OnlyTaunt))
				{
					result = TargetHelper.GetNearestTarget(position, agrRange, ignoreInvisible, out bestDistance, filter, _playerAttackTargets);
				}
				return result;
			}
		}

		public IAttackTarget GetBestNearestTargetBySquad(ISquad squad, IDamageSource damageSource, float agrRange, Vector2 position, bool ignoreInvisible, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default)
		{
			// Without a squad this is the same as GetBestNearestTarget with no contract.
			if (squad == null) return GetBestNearestTarget(damageSource, agrRange, position, ignoreInvisible, out bestDistance, filter);

			IAttackTarget result;
			if (damageSource.IsOnPlayerSide)
				TryGetNearestTargetInner(position, agrRange, ignoreInvisible, true, out bestDistance, out result, filter, _orxTauntTargets);
			else TryGetNearestTargetInner(position, agrRange, ignoreInvisible, true, out bestDistance, out result, filter, _playerTauntTargets);

			// After the taunt search the squad's own aims replace the side-wide lists, and this
			// fallback runs whatever the filter value is.
			return result ?? TargetHelper.GetNearestTarget(position, agrRange, ignoreInvisible, out bestDistance, filter, squad.Aims);
		}

		public bool GetNearestTarget(IDamageInfo damageInfo, float range, Vector2 position, bool ignoreInvisible, out IAttackTarget result, HashSet<Guid> blackList = null)
		{
			if (damageInfo.DamageSource.IsOnPlayerSide)
			{
				// Searches every opponent target, including taunt and contract ones, with the
				// default filter; the distance is discarded.
				return TryGetNearestTargetInner(position, range, ignoreInvisible, true, out _, out result, TargetScanFilterType.Default, _allOrxTargets, blackList);
			}
			else return TryGetNearestTargetInner(position, range, ignoreInvisible, true, out _, out result, TargetScanFilterType.Default, _allPlayerTargets, blackList);
		}

		public bool GetNearestHealTarget(IHealSource healSource, float range, Vector2 position, out IHealTarget result, out float distance, HashSet<Guid> blacklist = null, IAttackContract attackContract = null)
		{
			result = null;
			distance = 0f;
			// Contract participants are preferred; their distance is kept only when one is found.
			if (attackContract != null)
			{
				var contractTarget = TargetHelper.GetNearestContractParticipantHealTarget(position, healSource.Id, range, 
					attackContract.Participants, TargetExists, out var contractParticipantDistance);
				if (contractTarget != null)
				{
					result = contractTarget;
					distance = contractParticipantDistance;
				}
			}
			// Otherwise falls back to the own-side heal targets, preferring damaged ones with the
			// lowest current health, and skipping any id in the blacklist.
			result = result ??
				GetBestNearestHealTarget(healSource, range, position, out distance, TargetScanFilterType.DamagedWithMinCurrentHealth, blacklist);

			return result != null;
		}

		/// <summary>
		/// Fills resultTargets with opponent targets within range and returns how many were
		/// written; the array length caps the count.
		/// </summary>
		public int GetNearestTargets(IDamageInfo damageInfo, float range, Vector2 position, bool ignoreInvisible, IAttackTarget[] resultTargets)
		{
			return damageInfo.DamageSource.IsOnPlayerSide 
				? GetNearestTargets(position, range, ignoreInvisible, true, _allOrxTargets, resultTargets) 
				: GetNearestTargets(position, range, ignoreInvisible, true, _allPlayerTargets, resultTargets);
		}

		public int GetNearestHealTargets(IHealInfo healInfo, float range, Vector2 position, bool ignoreInvisible, IHealTarget[] targets)
		{
			return healInfo.HealSource.IsOnPlayerSide
				? GetNearestTargets(position, range, ignoreInvisible, true, _playerHealTargets, targets)
				: GetNearestTargets(position, range, ignoreInvisible, true, _orxHealTargets, targets);
		}
		public int GetTargetsInsidePolygon(Vector3[] polygonPoints, IDamageInfo damageInfo, bool ignoreInvisible, IAttackTarget[] resultTargets)
		{
			return damageInfo.DamageSource.IsOnPlayerSide
				? GetTargetsInsidePolygon(polygonPoints, true, ignoreInvisible, _allOrxTargets, resultTargets)
				: GetTargetsInsidePolygon(polygonPoints, true, ignoreInvisible, _allPlayerTargets, resultTargets);
		}

		/// <summary>
		/// Matches player targets whose location is in the set, or towers covering any of the
		/// locations. For example, with a three-slot array and five matches, the first three in
		/// registration order are written and 3 is returned.
		/// </summary>
		public int GetPlayerTargetsByLocations(HashSet<Point> locations, IAttackTarget[] resultTargets)
		{
			var maxResultTargets = resultTargets.Length;
			if (maxResultTargets == 0)
				return 0;

			var count = 0;
			foreach (var allPlayerTarget in _allPlayerTargets)
			{
				if (locations.Contains(allPlayerTarget.Location) || AttackTargetIsTowerInLocations(allPlayerTarget, locations))
				{
					count++;
					resultTargets[count - 1] = allPlayerTarget;
					if (count >= maxResultTargets)
						break;
				}
			}
			return count;
		}

		/// <summary>
		/// The side check tests the current flag, so an entry whose side changed after registration
		/// is skipped here.
		/// </summary>
		public int GetAllOrxTargets(IAttackTarget[] resultTargets)
		{
			var maxResultTargets = resultTargets.Length;
			if (maxResultTargets == 0 || _allOrxTargets.Count < 1)
				return 0;
			
			var count = 0;
			foreach (var orxTarget in _allOrxTargets)
			{
				if (!orxTarget.IsOnPlayerSide)
				{
					count++;
					resultTargets[count - 1] = orxTarget;
					if (count >= maxResultTargets)
						break;
				}
			}
			return count;
		}

		public bool TryGetNearestWonderTarget(float wonderScanRange, Vector2 campPosition, out IAttackWonderTarget result, out float distance)
		{
			result = TargetHelper.GetNearestTarget(campPosition, wonderScanRange, false, out distance, TargetScanFilterType.Default, _wonderTargets);
			return result != null;
		}
		
		/// <summary>
		/// Heal targets come from the healer's own side, excluding the healer itself by id.
		/// </summary>
		private IHealTarget GetBestNearestHealTarget(IHealSource healSource, float agrRange, Vector2 position, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default, HashSet<Guid> blackList = null)
		{
			var healTargets = healSource.IsOnPlayerSide ? _playerHealTargets : _orxHealTargets;
			return TargetHelper.GetNearestTarget(position, agrRange, true, out bestDistance, filter, healTargets, blackList, healSource.Id);
		}
		
		/// <summary>
		/// Wraps TargetHelper.GetNearestTarget so the caller gets a success flag along with the
		/// result and distance.
		/// </summary>
		private static bool TryGetNearestTargetInner(
			Vector2 position, float range, bool ignoreInvisible, bool canAttackShield, out float bestDistance, out IAttackTarget result, 
			TargetScanFilterType filter, IList<IAttackTarget> targets, HashSet<Guid> blackList = null)
		{
			result = TargetHelper.GetNearestTarget(position, range, ignoreInvisible, out bestDistance, filter, targets, blackList);
			return result != null;
		}

		/// <summary>
		/// Entries that are not attack targets, such as heal targets, skip the CanAttack filter and
		/// are only checked by distance.
		/// </summary>
		private int GetNearestTargets<T>(Vector2 position, float range, bool ignoreInvisible, bool canAttackShield, IList<T> targets, T[] resultTargets)
			where T : ITarget
		{
			var maxResultTargets = resultTargets.Length;
			if (maxResultTargets == 0)
				return 0;

			var count = 0;
			for (var i = 0; i < targets.Count; i++)
			{
				var target = targets[i];
				if (target is IAttackTarget attackTarget)
				{
					if (!CanAttack(attackTarget, canAttackShield, ignoreInvisible))
						continue;
				}
				// The comparison is strict and uses the aim position: with range 5, a target
				// exactly 5 units away is excluded.
				if (Vector2.Distance(position, target.AimPosition) < range)
				{
					count++;
					resultTargets[count - 1] = target;
					if (count >= maxResultTargets)
						break;
				}
			}

			return count;
		}

		private int GetTargetsInsidePolygon(Vector3[] polygonPoints, bool canAttackShield, bool ignoreInvisible, IEnumerable<IAttackTarget> targets, IAttackTarget[] resultTargets)
		{
			var maxResultTargets = resultTargets.Length;
			if (maxResultTargets == 0)
				return 0;

			int count = 0;
			foreach (var target in targets)
			{
				if (!CanAttack(target, canAttackShield, ignoreInvisible))
					continue;

				// The 2D aim position is converted to 3D so it can be tested against the 3D
				// polygon points.
				Vector3 targetPosition = MapHelper.ConvertV2ToV3(target.AimPosition);
				if (targetPosition.IsInsidePolygon(polygonPoints))
				{
					count++;
					resultTargets[count - 1] = target;
					if (count >= maxResultTargets)
						break;
				}
			}

			return count;
		}

		/// <summary>
		/// Returns false for blacklisted ids, for shielded targets when shields may not be hit, and
		/// for invisible targets unless invisibility is ignored.
		/// </summary>
		private static bool CanAttack(IAttackTarget attackTarget, bool canAttackShield, bool ignoreInvisible, HashSet<Guid> blackList = null)
		{
			if (blackList != null && blackList.Contains(attackTarget.Id))
				return false;

			if (!canAttackShield && attackTarget.HasShield)
				return false;

			if (!ignoreInvisible && attackTarget.IsInvisible)
				return false;

			return true;
		}

		private bool AttackTargetIsTowerInLocations(IAttackTarget target, HashSet<Point> locations)
		{
			// Towers occupy several map points, so any one of them lying in the set counts as a
			// match.
			return (target is Buildings.TowerBuilding.Tower tower) && tower.Locations.Any(locations.Contains);
		}

		/// <summary>
		/// Ids of all registered targets on both sides; this is what TargetExists checks and what
		/// blocks double registration.
		/// </summary>
		private readonly HashSet<Guid> _allTargetIds = new HashSet<Guid>();

		//PLAYER TAUNT
		private readonly List<IAttackTarget> _playerMissionObjectiveTargets = new List<IAttackTarget>(20);
		/// <summary>
		/// Player taunt targets, searched before any other player target by opponent-side sources.
		/// </summary>
		private readonly List<IAttackTarget> _playerTauntTargets = new List<IAttackTarget>(20);
		//PLAYER DEFAULT
		private readonly List<IAttackTarget> _playerAttackTargets = new List<IAttackTarget>(100);
		/// <summary>
		/// Player-side heal targets, searched by player-side healers.
		/// </summary>
		private readonly List<IHealTarget> _playerHealTargets = new List<IHealTarget>(100);
		/// <summary>
		/// Player-side follow targets, searched by player-side heal sources.
		/// </summary>
		private readonly List<IFollowTarget> _playerFollowTargets = new List<IFollowTarget>(100);
		/// <summary>
		/// Every registered player-side target, whatever its role, used for area, polygon and
		/// location queries.
		/// </summary>
		private readonly List<IAttackTarget> _allPlayerTargets = new List<IAttackTarget>(100);
		//WONDER
		private readonly List<IAttackWonderTarget> _wonderTargets = new List<IAttackWonderTarget>(20);
		
		//ORX TAUNT
		private readonly List<IAttackTarget> _orxTauntTargets = new List<IAttackTarget>(20);
		
		//ORX CONTRACT - priority before default
		private readonly List<IAttackContractTarget> _orxContractTargets = new List<IAttackContractTarget>(200);
		//ORX DEFAULT
		private readonly List<IAttackTarget> _orxAttackTargets = new List<IAttackTarget>(200);
		/// <summary>
		/// Opponent-side heal targets, searched by opponent-side healers.
		/// </summary>
		private readonly List<IHealTarget> _orxHealTargets = new List<IHealTarget>(200);
		/// <summary>
		/// Opponent-side follow targets, searched by opponent-side heal sources.
		/// </summary>
		private readonly List<IFollowTarget> _orxFollowTargets = new List<IFollowTarget>(200);

		/// <summary>
		/// Every registered opponent-side target, used for OrxCount, area and polygon queries and
		/// GetAllOrxTargets.
		/// </summary>
		private readonly List<IAttackTarget> _allOrxTargets = new List<IAttackTarget>(200);
	}
}
