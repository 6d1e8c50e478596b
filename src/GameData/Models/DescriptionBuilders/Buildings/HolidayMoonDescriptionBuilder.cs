/*
 * Composes the moon holiday texts. The card text is the building's first spell description with
 * its soul count filled in, then the perk text from the building's single plugin, then the shared
 * holiday line. The building text leaves out the spell part. Lines are joined with AppendLine and
 * the trailing line break is trimmed.
 */
using Orx.Core.LocalizationData;
using SceneMain.Helpers;
using System.Linq;
using System.Text;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Buildings
{
    public static class HolidayMoonDescriptionBuilder
    {
        public static string GetCardDescription(BuildingModel buildingModel, GameDataModel gameDataModel)
        {
            var sb = new StringBuilder();
            
            // Throws if the building lists no spells; only the first spell is described.
            var spellCode = buildingModel.Spells[0];
            var spellModel = gameDataModel.Spells.Single(x => x.Code == spellCode);
            var descriptionTranslation = spellModel.DescriptionTranslation;
            // An empty translation key skips the spell line, but the perk and holiday lines still
            // follow.
            if (!string.IsNullOrEmpty(descriptionTranslation))
            {
                var spellDescription = LocalizationDataManager.Translate(descriptionTranslation);
                // Parsing normalizes the setting, so "05" is written as "5", and a non-integer
                // value throws FormatException.
                var soulsCount = int.Parse(spellModel.Settings["SoulsCount"]);
                spellDescription = spellDescription.Replace("<SoulsCount>", soulsCount.ToString());
                sb.AppendLine(spellDescription);
            }

            var perkDescription = GetPerkDescription(buildingModel, gameDataModel);
            sb.AppendLine(perkDescription);
            sb.AppendLine(LocalizationDataManager.Translate("HolidayDescription"));

            return sb.ToString().TrimEnd();
        }

        public static string GetBuildingDescription(BuildingModel buildingModel, GameDataModel gameDataModel)
        {
            var sb = new StringBuilder();
            var perkDescription = GetPerkDescription(buildingModel, gameDataModel);
            sb.AppendLine(perkDescription);
            sb.AppendLine(LocalizationDataManager.Translate("HolidayDescription"));
            return sb.ToString().TrimEnd();
        }

        private static string GetPerkDescription(BuildingModel buildingModel, GameDataModel gameDataModel)
        {
            // Single requires the building to have exactly one plugin code, and exactly one plugin
            // and one perk template must match the codes that follow.
            var pluginCode = buildingModel.Plugins.Single();
            var plugin = gameDataModel.Plugins.Single(x => x.Code == pluginCode);
            var perkTemplateCode = plugin.Settings["PerkTemplateCode"];
            var perkTemplate = gameDataModel.PerkTemplates.Single(x => x.Code == perkTemplateCode);
            return PerkViewHelper.GetPerkFormattedDescription(perkTemplate);
        }
    }
}
