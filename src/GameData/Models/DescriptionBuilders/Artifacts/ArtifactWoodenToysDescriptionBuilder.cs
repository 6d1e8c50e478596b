/*
 * Maps the cooldown and gold placeholders for one artifact by finding the plugin named in the
 * artifact's PluginCode setting and copying two of its settings unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Artifacts
{
    /// <summary>
    /// Copies the cooldown and the gold amount from the plugin settings as raw strings.
    /// </summary>
    public static class ArtifactWoodenToysDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(ArtifactModel artifactModel, GameDataModel gameDataModel)
        {
            var parameters = new Dictionary<string, string>();
            // Zero or several plugins with that code make Single throw, so plugin codes must be
            // unique.
            var plugin = gameDataModel.Plugins.Single(x => x.Code == artifactModel.Settings["PluginCode"]);
            parameters.Add("<CooldownSec>", plugin.Settings["CooldownSec"]);
            parameters.Add("<GoldAmount>", plugin.Settings["GoldAmount"]);
            return parameters;
        }
    }
}
