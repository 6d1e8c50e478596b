/*
 * Performs one heal by an entity that is at once heal source, unit and healer, routing by its
 * HealType to the heal service and returning the heal info it used.
 */
using System;
using Orx.Core.Domain.HealInfos;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers
{
    public static class HealHelper
    {
        public static void Heal<T>(T entity, IHealTarget lockedHealTarget, IHealService healService, string bulletCode, out IHealInfo healInfo) where T : IHealSource, IUnit, IHealer
        {
            switch (entity.HealType)
            {
                case HealType.Arrow:
                    ArrowHealInfo<T> arrowHealInfo = new ArrowHealInfo<T>(entity, bulletCode);
                    healInfo = arrowHealInfo;
                    healService.ArrowHeal(entity, lockedHealTarget, arrowHealInfo);
                    break;
                // Ray heals also use an ArrowHealInfo but go straight to HealTarget on the locked
                // target instead of through ArrowHeal.
                case HealType.Ray:
                    healInfo = new ArrowHealInfo<T>(entity, bulletCode);
                    healService.HealTarget(lockedHealTarget, healInfo);
                    break;
                // Any other HealType throws, so healInfo is assigned only on the two handled
                // paths.
                default:
                    throw new ArgumentOutOfRangeException($"{entity.HealType} not supported!");
            }
        }
    }
}
