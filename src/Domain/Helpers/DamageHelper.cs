/*
 * Turns an attack by a unit or tower into a damage record and passes it to the damage service, and
 * picks the elemental kind of damage a source deals. Strike chooses the record type and the
 * service call from the damage type, while GetDamageElementType looks only at tower building
 * codes.
 */
using System;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Helpers
{
    public static class DamageHelper
    {
        public static void Strike<T>(T entity, IAttackTarget lockedTarget, DamageType damageType, string bulletCode,
            DamageService damageService, out IDamageInfo damageInfo, float damageDistance)
            where T : IDamageSource, IEntityWithAttributes, IUnit, IDamager
        {
            // Melee hands the record to MeleeHit. Arrow and Ray both build an ArrowDamageInfo
            // carrying the bullet code, but Ray resolves at once through Hit at the locked
            // target's aim point instead of going through ArrowHit.
            switch (damageType)
            {
                case DamageType.Melee:
                    damageInfo = new DamageInfo<T>(entity, damageDistance);
                    damageService.MeleeHit(damageInfo, lockedTarget);
                    break;
                case DamageType.Arrow:
                    ArrowDamageInfo<T> arrowDamageInfo = new ArrowDamageInfo<T>(entity, bulletCode, damageDistance);
                    damageInfo = arrowDamageInfo;
                    // The direction points from the attacker to its own current target's aim point
                    // when it has one, not to the locked target; with no target it falls back to
                    // the direction of a zero vector.
                    Direction targetDirection = entity is IEntityWithTarget {Target: { }} attacker ? entity.Position.GetDirection(attacker.Target.AimPosition) : Vector3.zero.GetDirection();
                    damageService.ArrowHit(arrowDamageInfo, lockedTarget, entity.Data.UnitType, targetDirection);
                    break;
                case DamageType.Ray:
                    damageInfo = new ArrowDamageInfo<T>(entity, bulletCode, damageDistance);
                    damageService.Hit(lockedTarget.AimPosition, damageInfo, lockedTarget);
                    break;
                default:
                    // Any other damage type throws, so the method never returns with damageInfo
                    // unassigned.
                    throw new ArgumentOutOfRangeException($"Неподдерживаемый тип атаки {damageType}");
            }
        }
        
        public static DamageElementType GetDamageElementType(IDamageSource damageSource)
        {
            // Sources that are not towers, and towers whose code is not listed, deal Physic
            // damage.
            if (damageSource is Tower tower)
            {
                switch (tower.BuildingModel.Code)
                {
                    case "tower_splash":
                    case "tower_splash_tier_2":
                        return DamageElementType.Aoe;

                    case "tower_chainhit":
                    case "tower_chainhit_tier_2":
                        return DamageElementType.Light;

                    case "tower_laser":
                    case "tower_laser_tier_2":
                        return DamageElementType.Fire;

                    case "tower_poison":
                    case "tower_poison_tier_2":
                        return DamageElementType.Acid;
                    
                    case "tower_semiauto":
                    case "tower_semiauto_tier_2":
                    case "tower_arrow":
                        return DamageElementType.Physic;
                }
            }
            
            return DamageElementType.Physic;
        }
    }
}
