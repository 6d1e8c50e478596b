/*
 * Builds a relic card's full description from a spell, wonder, relic and perk chain. The first
 * spell's settings name a wonder and the wonder's settings name a relic. The relic's optional perk
 * is then looked up. The result is the translated card text, then the relic's multiplier and perk
 * lines.
 */
using System.Linq;
using System.Text;
using Orx.Core.GameData.Models.DescriptionBuilders.Helpers;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
	public static class RelicDescriptionBuilder
	{
		public static string GetDescription(CardModel cardModel, GameDataModel gameDataModel)
		{
			var spellCode = cardModel.Spells[0];
			var spellModel = gameDataModel.Spells.Single(x => x.Code == spellCode);
			
			var wonderCode = spellModel.Settings["WonderCode"];
			var wonderModel = gameDataModel.Wonders.Single(x => x.Code == wonderCode);

			var relicCode = wonderModel.Settings["RelicCode"];
			var relic = gameDataModel.Relics.Single(x => x.Code == relicCode);
			
			// An empty perk code yields a null perk, which the helper treats as having no perk
			// line.
			var perkModel = string.IsNullOrEmpty(relic.PerkCode)
				? null
				: gameDataModel.Perks.Single(x => x.Code == relic.PerkCode);
			
			var stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(LocalizationDataManager.Translate(cardModel.DescriptionTranslation));
			stringBuilder.AppendLine(RelicViewHelper.GetDescription(relic, perkModel));
			// AppendLine leaves a trailing newline, and TrimEnd removes it so the text ends with
			// the relic description.
			return stringBuilder.ToString().TrimEnd();
		}
	}
}
