/*
 * Supplies the heal-percent placeholder for an artifact description by following the artifact's
 * PluginCode setting to its plugin.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Artifacts
{
    public static class ArtifactFieldRepairsDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(ArtifactModel artifactModel, GameDataModel gameDataModel)
        {
            var parameters = new Dictionary<string, string>();
            var plugin = gameDataModel.Plugins.Single(x => x.Code == artifactModel.Settings["PluginCode"]);
            // The setting string is copied unchanged. Single above throws unless exactly one
            // plugin has the code.
            parameters.Add("<HealthHealPercent>", plugin.Settings["HealthHealPercent"]);
            return parameters;
        }
    }
}
