/*
 * Builds the buff data added when damage applies a buff, chosen by the BuffType of the model
 * looked up by code.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Helpers
{
    public static class BuffHelper
    {
        public static bool TryGetAddBuffOnDamageBuffData(string buffCode, IGameDataManager gameDataManager,
            Guid damageSourceId, out IBuffData buffData)
        {
            buffData = null;
            BuffModel buffModel = gameDataManager.Buffs.GetItem(buffCode);
            // Only PerkBuff and Fragility produce data, and Fragility also records the damage
            // source id; any other type logs an error and leaves buffData null, so the method
            // returns false.
            switch (buffModel.BuffType)
            {
                case BuffType.PerkBuff:
                    buffData = new PerkBuffData(buffModel);
                    break;
                case BuffType.Fragility:
                    buffData = new FragilityBuffData(buffModel, damageSourceId);
                    break;
                default:
                    UnityConsole.LogError($"BuffType {buffModel.BuffType} with code {buffCode} is not supported in {nameof(TryGetAddBuffOnDamageBuffData)}");
                    break;
            }

            return buffData != null;
        }
    }
}
