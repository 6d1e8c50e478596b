/*
 * Makes the holiday power text for a card or a building. The card overload only continues for
 * spawn cards that have a building model and then defers to the building overload. That overload
 * scans the building's plugins through the global game data manager and formats the first
 * HolidayEmpower plugin it finds.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Cards;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Helpers
{
  public static class BuildingViewHelper
  {
    public static bool TryGetHolidayPower(ICardData cardData, out string result)
    {
      // Short-circuit order matters, because the building overload would fail on a null model.
      if (cardData.CardType == CardType.Spawn
          && cardData.SpawnObjectBuildingModel != null
          && TryGetHolidayPower(cardData.SpawnObjectBuildingModel, out result))
      {
        return true;
      }

      result = null;
      return false;
    }

    public static bool TryGetHolidayPower(IBuildingModel buildingModel, out string result)
    {
      if (buildingModel.Plugins != null
          && buildingModel.Plugins.IsNullOrEmpty() == false)
      {
        // The loop returns at the first HolidayEmpower plugin, so any later ones are ignored.
        foreach (var pluginCode in buildingModel.Plugins)
        {
          var pluginModel = GameDataManager.Instance.Plugins.GetItem(pluginCode);
          if (pluginModel.Type == PluginType.HolidayEmpower)
          {
            var translation = LocalizationDataManager.Translate("HolidayPowerTitle");
            // int.Parse throws if the setting is missing a valid integer.
            var additionalHolidayPower = int.Parse(pluginModel.Settings["AdditionalHolidayPower"]);
            // The bonus comes first as a signed number, followed by the translated title.
            result = $"{additionalHolidayPower.ToNumberWithSign()} {translation}";
            return true;
          }
        }
      }

      result = null;
      return false;
    }
  }
}
