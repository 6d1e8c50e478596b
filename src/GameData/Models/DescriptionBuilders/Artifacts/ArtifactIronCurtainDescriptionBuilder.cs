/*
 * Gathers the values for an artifact description: the night divisor from its plugin, and the flat
 * defence bonus of the perk behind the buff that plugin adds.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Artifacts
{
    public static class ArtifactIronCurtainDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(ArtifactModel artifactModel, GameDataModel gameDataModel)
        {
            var parameters = new Dictionary<string, string>();
            
            var plugin = gameDataModel.Plugins.Single(x => x.Code == artifactModel.Settings["PluginCode"]);
            parameters.Add("<DivisibleNightCountToAddBuff>", plugin.Settings["DivisibleNightCountToAddBuff"]);
            var buff = gameDataModel.Buffs.Single(x => x.Code == plugin.Settings["BuffCodeToAdd"]);
            
            var perkModel = gameDataModel.Perks.Single(x => x.Code == buff.PerkCode);
            // An unset AddFlat yields 0, and the int cast drops any fraction, so a stored 2.5
            // would show as "2". The perk must have exactly one Defence upgrade.
            var defenceAddFlat = (int)perkModel.Upgrades.Single(x => x.AttributeCode == AttributeEnum.Defence).AddFlat.GetValueOrDefault();
            parameters.Add("<DefenceAddFlat>", defenceAddFlat.ToString());
            
            return parameters;
        }
    }
}
