/*
 * Builds description parameters from two separate sources. The card's only spell names a perk, and
 * that perk's TilePriceDiscount upgrade supplies the "{3}" value. The card's spawned building has
 * one plugin whose Quantity setting supplies the "{1}" value.
 */
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  public static class CardArchitectDescriptionBuilder
  {
    public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel,
      GameDataModel gameDataModel)
    {
      var formattedDescription = new Dictionary<string, string>();

      var spellCode = cardModel.Spells.Single();
      var spellModel = gameDataModel.Spells.Single(x => x.Code == spellCode);

      var perkCode = spellModel.Settings["PerkCode"];
      var perkModel = gameDataModel.Perks.Single(x => x.Code == perkCode);
      // Single needs exactly one upgrade with this attribute code, and AddFlat is taken as the
      // flat discount.
      var tilePriceDiscount = perkModel.Upgrades.Single(x => x.AttributeCode == Enums.AttributeEnum.TilePriceDiscount).AddFlat;
      formattedDescription.Add("{3}", tilePriceDiscount.ToString());

      var buildingCode = cardModel.SpawnObjectCode;
      var buildingModel = gameDataModel.Buildings.Single(x => x.Code == buildingCode);
      var pluginCode = buildingModel.Plugins.Single();
      var pluginModel = gameDataModel.Plugins.Single(x => x.Code == pluginCode);
      // Quantity is passed on as the raw setting string, while the discount above goes through
      // ToString.
      var cardCount = pluginModel.Settings["Quantity"];
      formattedDescription.Add("{1}", cardCount);

      return formattedDescription;
    }
  }
}
