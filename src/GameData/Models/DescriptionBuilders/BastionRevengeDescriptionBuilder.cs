/*
 * Fills a card description's placeholders from the same tile, building, plugin and buff chain as
 * the other bastion builder. The plugin supplies the damage percentage and the buff code. The buff
 * then supplies two values instead of one: its attack range and its frequency in seconds.
 */
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders
{
  public static class BastionRevengeDescriptionBuilder
  {
    public static Dictionary<string, string> GetCardDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
    {
      var formattedDescription = new Dictionary<string, string>();

			var buildingCode = gameDataModel.Tiles.Single(x => x.Code == cardModel.Code).Buildings.Single().BuildingCode;
			var pluginCode = gameDataModel.Buildings.Single(x => x.Code == buildingCode).Plugins.Single();
      var pluginModel = gameDataModel.Plugins.Single(x => x.Code == pluginCode);

			var percentOfDamage = pluginModel.Settings["PercentOfDamage"];
      formattedDescription.Add("<PercentOfDamage>", percentOfDamage);

			// Both buff values come from one buff model, so the range and frequency shown always
			// describe the same buff.
			var buffCode = pluginModel.Settings["BuffCode"];
			var buffModel = gameDataModel.Buffs.Single(x => x.Code == buffCode);

			var buffAttackRange = buffModel.Settings["AttackRange"];
			formattedDescription.Add("<AttackRange>", buffAttackRange);

			var buffFrequencySec = buffModel.Settings["FrequencySec"];
			formattedDescription.Add("<FrequencySec>", buffFrequencySec);
			
			return formattedDescription;
    }
  }
}
