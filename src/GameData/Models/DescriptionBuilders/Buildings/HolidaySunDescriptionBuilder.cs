/*
 * Composes the sun holiday texts the same way as the moon builder, except that the spell
 * description goes in as translated, with no placeholder filled. The card text is the spell line,
 * then the perk line from the building's single plugin, then the shared holiday line. The building
 * text leaves out the spell line.
 */
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;
using SceneMain.Helpers;
using System.Linq;
using System.Text;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Buildings
{
    public static class HolidaySunDescriptionBuilder
    {
        public static string GetCardDescription(BuildingModel buildingModel, GameDataModel gameDataModel)
        {
            var sb = new StringBuilder();
            
            // Throws if the building lists no spells; any later spells are ignored.
            var spellCode = buildingModel.Spells[0];
            var spellModel = gameDataModel.Spells.Single(x => x.Code == spellCode);
            var descriptionTranslation = spellModel.DescriptionTranslation;
            // With an empty translation key, the card text starts at the perk line.
            if (!string.IsNullOrEmpty(descriptionTranslation))
            {
                sb.AppendLine(LocalizationDataManager.Translate(descriptionTranslation));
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

        /// <summary>
        /// Each Single throws unless exactly one item matches: one plugin code on the building, one
        /// plugin with that code, and one perk template with the plugin's PerkTemplateCode.
        /// </summary>
        private static string GetPerkDescription(IBuildingModel buildingModel, GameDataModel gameDataModel)
        {
            var pluginCode = buildingModel.Plugins.Single();
            var plugin = gameDataModel.Plugins.Single(x => x.Code == pluginCode);
            var perkTemplateCode = plugin.Settings["PerkTemplateCode"];
            var perkTemplate = gameDataModel.PerkTemplates.Single(x => x.Code == perkTemplateCode);
            return PerkViewHelper.GetPerkFormattedDescription(perkTemplate);
        }
    }
}
