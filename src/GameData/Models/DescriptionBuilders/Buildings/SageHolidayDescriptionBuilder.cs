/*
 * Composes the sage holiday texts. The card text is the first spell's description with its relic
 * count filled in, followed by the plugin's per-tile multiplier line. The building text is the
 * plugin line alone. Unlike the sun and moon builders, no shared holiday line is added.
 */
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;
using SceneMain.Helpers;
using System.Linq;
using System.Text;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Buildings
{
    public static class SageHolidayDescriptionBuilder
    {
        public static string GetCardDescription(BuildingModel buildingModel, GameDataModel gameDataModel)
        {
            var sb = new StringBuilder();

            // Throws if the building lists no spells.
            var spellCode = buildingModel.Spells[0];
            var spell = gameDataModel.Spells.Single(x => x.Code == spellCode);
            var descriptionTranslation = spell.DescriptionTranslation;
            if (!string.IsNullOrEmpty(descriptionTranslation))
            {
                var spellDescription = LocalizationDataManager.Translate(descriptionTranslation);
                // int.Parse throws FormatException on a non-integer setting; a valid one is
                // written back in plain form, e.g. "07" becomes "7".
                var relicsToAddCount = int.Parse(spell.Settings["RelicsAmountToCollect"]);
                spellDescription = spellDescription.Replace("<RelicsAmountToCollect>", relicsToAddCount.ToString());
                sb.AppendLine(spellDescription);
            }

            var buildingDescription = GetBuildingPluginDescription(buildingModel, gameDataModel);
            sb.AppendLine(buildingDescription);

            // TrimEnd removes the line break that AppendLine left after the plugin line.
            return sb.ToString().TrimEnd();
        }

        public static string GetBuildingDescription(BuildingModel buildingModel, GameDataModel gameDataModel)
        {
            var buildingPluginDescription = GetBuildingPluginDescription(buildingModel, gameDataModel);
            // Returned without the trimming the card text gets, since no AppendLine is involved
            // here.
            return buildingPluginDescription;
        }

        private static string GetBuildingPluginDescription(IBuildingModel buildingModel, GameDataModel gameDataModel)
        {
            // Single requires exactly one plugin code on the building and exactly one plugin with
            // that code.
            var pluginCode = buildingModel.Plugins.Single();
            var plugin = gameDataModel.Plugins.Single(x => x.Code == pluginCode);
            var pluginDescription = LocalizationDataManager.Translate("PluginHolidaySageDescription");
            // The same parse rule applies: "25" fills the placeholder as "25", and a value such as
            // "2.5" throws.
            var multiplierPercentPerTile = int.Parse(plugin.Settings["MultiplierPercentPerTile"]);
            pluginDescription = pluginDescription.Replace("<MultiplierPercentPerTile>",
                multiplierPercentPerTile.ToString());
            return pluginDescription;
        }
    }
}
