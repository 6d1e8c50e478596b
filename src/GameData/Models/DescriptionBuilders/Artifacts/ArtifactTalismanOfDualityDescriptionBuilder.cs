/*
 * Maps two description placeholders to values for one artifact: the artifact's PluginCode setting
 * picks a plugin, and that plugin's two gold settings become the replacement text.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Artifacts
{
    /// <summary>
    /// Copies both gold rates from the plugin settings as raw strings, without parsing them.
    /// </summary>
    public static class ArtifactTalismanOfDualityDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(ArtifactModel artifactModel, GameDataModel gameDataModel)
        {
            var parameters = new Dictionary<string, string>();
            // Single throws unless exactly one plugin carries that code.
            var plugin = gameDataModel.Plugins.Single(x => x.Code == artifactModel.Settings["PluginCode"]);
            // Keys keep their angle brackets, matching the placeholder tokens in the translated
            // text.
            parameters.Add("<GoldPerSacred>", plugin.Settings["GoldPerSacred"]);
            parameters.Add("<GoldPerDarkness>", plugin.Settings["GoldPerDarkness"]);
            return parameters;
        }
    }
}
