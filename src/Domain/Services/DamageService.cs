using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Services
{
	public class DamageService
	{
		/// <summary>
		/// Radius used to find one target when no target is given and the damage has no area.
		/// </summary>
		private const float DamageDetectRange = 0.25f;

		private readonly ITargetObserver _targetObserver;
		private readonly MissionMessenger _missionMessenger;
		private readonly IGameDataManager _gameDataManager;
		
		private bool _woodenToysArtifactIsActive;
		private bool _woodenToysDamageIncreased;

		public bool WoodenToysDamageIncreased => _woodenToysDamageIncreased;

		public DamageService(ITargetObserver targetObserver, MissionMessenger missionMessenger, IGameDataManager gameDataManager)
		{
			_targetObserver = targetObserver;
			_missionMessenger = missionMessenger;
			_gameDataManager = gameDataManager;
		}

		/// <summary>
		/// Melee attack to enemy
		/// </summary>
		/// <param name="damageInfo">Damage info</param>
		/// <param name="target">The target to be attacked</param>
		public void MeleeHit(IDamageInfo damageInfo, IAttackTarget target)
		{
			Hit(target.AimPosition, damageInfo, target);
		}

		/// <summary>
		/// Arrow hit to enemy
		/// </summary>
		/// <param name="damageInfo">Arrow damage info</param>
		/// <param name="target">The target to be attacked</param>
		/// <param name="unitType">Unit type for effects</param>
		/// <param name="unitDirection">Unit direction for effects</param>
		public void ArrowHit(IArrowDamageInfo damageInfo, IAttackTarget target, UnitType unitType, Direction unitDirection)
		{
			_missionMessenger.Invoke(new UnitArrowStrikeEventArgs(damageInfo, target, unitType, unitDirection));
		}

		/// <summary>
		/// Hit to enemy
		/// </summary>
		/// <param name="aimPosition">Coodinate</param>
		/// <param name="damageInfo">Damage info</param>
		/// <param name="target">Only if the target is known</param>
		public void Hit(Vector2 aimPosition, IDamageInfo damageInfo, IAttackTarget target = null)
		{
			var activateSourceDamage = true;
			
			if (damageInfo.DamageEffects != null && damageInfo.DamageEffects.Length > 0)
			{
				// Every listed effect code must exist in game data, or the lookup fails.
				var models = damageInfo.DamageEffects.Select(x => _gameDataManager.DamageEffects.GetItem(x)).ToArray();
				activateSourceDamage =
					!models.Any(x => x.DisableSourceAttack); // set if the source damage should sent to the unit or not

				foreach (var model in models)
				{
					DamageEffectFactory.ActiveDamageEffect(model, damageInfo, aimPosition, this, _missionMessenger, _gameDataManager);
				}
			}

			if (activateSourceDamage)
			{
				HitInner(aimPosition, damageInfo, target);
			}
		}

		/// <summary>
		/// Hit enemies in polygon
		/// </summary>
		/// <param name="damageInfo">Damage info</param>
		/// <param name="polygonPoints">Polygon points</param>
		public void PolygonHit(IDamageInfo damageInfo, Vector3[] polygonPoints)
		{
			// A rented array may be longer than 32 entries, so only the first enemyCount entries
			// are valid.
			var enemyArray = ArrayPool<IAttackTarget>.Shared.Rent(ListCapacity.MaxAoeTargetsCount);
			var enemyCount = _targetObserver.GetTargetsInsidePolygon(polygonPoints, damageInfo, true, enemyArray);

			for (var i = 0; i < enemyCount; i++)
			{
				enemyArray[i].Damage(damageInfo);
			}

			// Not reached if Damage throws, and in that case the array is not returned to the
			// pool.
			ArrayPool<IAttackTarget>.Shared.Return(enemyArray);
		}

		/// <summary>
		/// Hit locations points in range of damage info 
		/// </summary>
		/// <param name="locations">The location points</param>
		/// <param name="damageInfo">Damage info with range</param>
		public void Explode(HashSet<Vector2> locations, ExplodeDamageInfo damageInfo)
		{
			// Each location gets its own hit, so a target inside several overlapping ranges is
			// damaged once per location.
			foreach (var location in locations)
			{
				HitInner(location, damageInfo);
			}

			_missionMessenger.Invoke(new ExplodeEventArgs(damageInfo, locations));
		}

		/// <summary>
		/// Once an increase has been seen while monitoring is on, the flag stays true until
		/// monitoring is activated again.
		/// </summary>
		public void DamageChanged(int newValue, int oldValue)
		{
			if (_woodenToysArtifactIsActive && !_woodenToysDamageIncreased && newValue > oldValue)
			{
				_woodenToysDamageIncreased = true;
			}
		}

		public void ActivateWoodenToysMonitoring()
		{
			// Restarting monitoring clears any increase that was recorded earlier.
			_woodenToysDamageIncreased = false;
			_woodenToysArtifactIsActive = true;
		}

		public void DeactivateWoodenToysMonitoring()
		{
			_woodenToysArtifactIsActive = false;
		}

		private void HitInner(Vector2 hitPosition, IDamageInfo damageInfo, IAttackTarget target = null)
		{
			// An AoeRange above zero damages every target in range; otherwise a single target is
			// hit.
			var isAoeHit = damageInfo.AoeRange > 0f;
			var range = isAoeHit ? damageInfo.AoeRange : DamageDetectRange;

			if (isAoeHit)
			{
				var targetArray = ArrayPool<IAttackTarget>.Shared.Rent(ListCapacity.MaxAoeTargetsCount);
				var targetCount = _targetObserver.GetNearestTargets(damageInfo, range, hitPosition, true, targetArray);

				for (var i = 0; i < targetCount; i++)
				{
					targetArray[i].Damage(damageInfo);
				}

				ArrayPool<IAttackTarget>.Shared.Return(targetArray);
			}
			else if (target != null || _targetObserver.GetNearestTarget(damageInfo, range, hitPosition, false, out target))
			{
				target.Damage(damageInfo);
			}
		}
	}
}
