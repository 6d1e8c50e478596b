/*
 * Collects the values that fill a card description's placeholders by following a chain of game
 * data. The card code names a tile, the tile's one building names a building model, and that
 * model's one plugin supplies a damage percentage and a buff code. The buff's settings then supply
 * the attack range.
 */
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders
{
  public static class BastionBranderDescriptionBuilder
  {
    public static Dictionary<string, string> GetCardDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
    {
      var formattedDescription = new Dictionary<string, string>();

      // Single throws unless exactly one tile and one building match here and exactly one plugin
      // is listed, so the data must keep this chain one-to-one.
      var buildingCode = gameDataModel.Tiles.Single(x => x.Code == cardModel.Code).Buildings.Single().BuildingCode;
			var pluginCode = gameDataModel.Buildings.Single(x => x.Code == buildingCode).Plugins.Single();
      var pluginModel = gameDataModel.Plugins.Single(x => x.Code == pluginCode);

			// Setting strings are copied as they are, with no number formatting.
			var healthBasedDamagePercentage = pluginModel.Settings["HealthBasedDamagePercentage"];
			formattedDescription.Add("<HealthBasedDamagePercentage>", healthBasedDamagePercentage);

			var buffCode = pluginModel.Settings["BuffCode"];
			var buffModel = gameDataModel.Buffs.Single(x => x.Code == buffCode);

			var buffAttackRange = buffModel.Settings["AttackRange"];
			formattedDescription.Add("<AttackRange>", buffAttackRange);
			
			return formattedDescription;
    }
  }
}
