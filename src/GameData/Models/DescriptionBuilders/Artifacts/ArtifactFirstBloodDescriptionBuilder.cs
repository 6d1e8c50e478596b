/*
 * Gathers the values for an artifact description by following a chain: artifact setting to plugin,
 * plugin setting to buff, and buff to perk. It returns the hit count that ends the buff and the
 * perk's damage percent bonus.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Artifacts
{
    public static class ArtifactFirstBloodDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(ArtifactModel artifactModel, GameDataModel gameDataModel)
        {
            var parameters = new Dictionary<string, string>();

            var plugin = gameDataModel.Plugins.Single(x => x.Code == artifactModel.Settings["PluginCode"]);
            var buff = gameDataModel.Buffs.Single(x => x.Code == plugin.Settings["BuffCodeToAdd"]);

            parameters.Add("<StrikesToDeactivate>", buff.Settings["DeactivateAfterHits"]);

            var perkModel = gameDataModel.Perks.Single(x => x.Code == buff.PerkCode);
            // The perk must have exactly one Damage upgrade; zero or several make Single throw.
            var damageAddPercent = perkModel.Upgrades.Single(x => x.AttributeCode == AttributeEnum.Damage).AddPercent;
            parameters.Add("<DamageAddPercent>", damageAddPercent.ToString());

            return parameters;
        }
    }
}
