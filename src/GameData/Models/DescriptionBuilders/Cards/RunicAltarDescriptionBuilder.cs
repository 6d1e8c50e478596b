/*
 * Fills description parameters for a card whose tile holds one building with one plugin. The
 * plugin's CooldownSeconds setting becomes "<CooldownSec>". Its BuffCode leads to a buff whose
 * deactivation time becomes "<FreezeSec>".
 */
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  public static class RunicAltarDescriptionBuilder
  {
    public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel,
      GameDataModel gameDataModel)
    {
      var formattedDescription = new Dictionary<string, string>();

      // Plugin cooldown
      var buildingCode = gameDataModel.Tiles.Single(x => x.Code == cardModel.Code).Buildings.Single().BuildingCode;
			var pluginCode = gameDataModel.Buildings.Single(x => x.Code == buildingCode).Plugins.Single();
      var pluginModel = gameDataModel.Plugins.Single(x => x.Code == pluginCode);

			var cooldownSeconds = pluginModel.Settings["CooldownSeconds"];
      formattedDescription.Add("<CooldownSec>", cooldownSeconds);
      
      // Buff freeze time
      var buffCode = pluginModel.Settings["BuffCode"];
      var buffModel = gameDataModel.Buffs.Single(x => x.Code == buffCode);
      // Unlike the setting strings above, this is a model property, so it is converted with
      // ToString in the current culture.
      var freezeSec = buffModel.DeactivateInSec.ToString();
      formattedDescription.Add("<FreezeSec>", freezeSec);

			return formattedDescription;
    }
  }
}
