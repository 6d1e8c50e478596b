/*
 * Gathers the values for an artifact description from the buff its plugin names: the buff's
 * deactivation period in seconds and the flat defence bonus of that buff's perk.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Artifacts
{
    public static class ArtifactWitchbaneAscensionDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(ArtifactModel artifactModel, GameDataModel gameDataModel)
        {
            var parameters = new Dictionary<string, string>();
            var plugin = gameDataModel.Plugins.Single(x => x.Code == artifactModel.Settings["PluginCode"]);
            // The buff is found through the plugin's "BuffCode" setting, not "BuffCodeToAdd" as in
            // the sibling builders.
            var buff = gameDataModel.Buffs.Single(x => x.Code == plugin.Settings["BuffCode"]);
            parameters.Add("<PeriodSec>", buff.DeactivateInSec.ToString());
            var perkModel = gameDataModel.Perks.Single(x => x.Code == buff.PerkCode);
            var defenceAddFlat = perkModel.Upgrades.Single(x => x.AttributeCode == AttributeEnum.Defence).AddFlat;
            // The nullable AddFlat is formatted as it is, so an unset value gives an empty string
            // and any fraction is kept.
            parameters.Add("<Defence>", defenceAddFlat.ToString());
            return parameters;
        }
    }
}
