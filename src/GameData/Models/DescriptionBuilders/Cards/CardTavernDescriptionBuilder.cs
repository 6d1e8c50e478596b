/*
 * Works like the architect card builder but reads the perk's SpellPriceDiscount upgrade for "{3}".
 * The spell names the perk, and the spawned building's single plugin supplies Quantity for "{1}".
 */
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  public static class CardTavernDescriptionBuilder
  {
    public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel,
      GameDataModel gameDataModel)
    {
      var formattedDescription = new Dictionary<string, string>();

      var spellCode = cardModel.Spells.Single();
      var spellModel = gameDataModel.Spells.Single(x => x.Code == spellCode);

      var perkCode = spellModel.Settings["PerkCode"];
      var perkModel = gameDataModel.Perks.Single(x => x.Code == perkCode);
      // Despite the variable name, this value is the SpellPriceDiscount upgrade's AddFlat. Single
      // throws unless exactly one such upgrade exists.
      var tilePriceDiscount = perkModel.Upgrades.Single(x => x.AttributeCode == Enums.AttributeEnum.SpellPriceDiscount).AddFlat;
      formattedDescription.Add("{3}", tilePriceDiscount.ToString());

      var buildingCode = cardModel.SpawnObjectCode;
      var buildingModel = gameDataModel.Buildings.Single(x => x.Code == buildingCode);
      var pluginCode = buildingModel.Plugins.Single();
      var pluginModel = gameDataModel.Plugins.Single(x => x.Code == pluginCode);
      var cardCount = pluginModel.Settings["Quantity"];
      formattedDescription.Add("{1}", cardCount);
      
      return formattedDescription;
    }
  }
}
