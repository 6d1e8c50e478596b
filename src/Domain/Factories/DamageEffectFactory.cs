/*
 * Turns a damage effect model into a live effect placed at the given position. Puddle is the only
 * type handled, and it receives the damage info, services and model.
 */
using System;
using Orx.Core.Domain.DamageEffect;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Factories
{
    public static class DamageEffectFactory
    {
		public static IDamageEffect ActiveDamageEffect(DamageEffectModel damageEffectModel, IDamageInfo damageInfo, Vector2 position,
			DamageService damageService, MissionMessenger missionMessenger, IGameDataManager gameDataManager)
        {
            switch (damageEffectModel.Type)
            {
                case DamageEffectType.Puddle:
                    return new Puddle(position, damageService, missionMessenger, gameDataManager, damageInfo, damageEffectModel);
                // Any other type, including an unset one, throws a general Exception that names
                // the model's Code.
                default:
                    throw new Exception($"Damage effect ({damageEffectModel.Code}) not found or have empty damage effect type");
            }
        }
    }
}
