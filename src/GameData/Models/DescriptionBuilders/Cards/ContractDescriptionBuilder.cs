/*
 * Produces the finished description string for a contract card, not a parameter map. It follows
 * the first spell to a contract and translates the card text. It then substitutes the participant
 * limit, the bounty multiplier and, when the contract names a participant perk, that perk's
 * formatted stats.
 */
using System.Globalization;
using static Orx.Core.LocalizationData.LocalizationDataManager;
using System.Linq;

using static SceneMain.Helpers.PerkViewHelper;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  public static class ContractDescriptionBuilder
  {
    public static string GetDescription(CardModel cardModel, GameDataModel gameDataModel)
    {
      // Indexing takes the first spell and throws if the list is empty.
      var spellCode = cardModel.Spells[0];
      var spellModel = gameDataModel.Spells.Single(x => x.Code == spellCode);

      var contractCode = spellModel.Settings["ContractCode"];
      var contract = gameDataModel.Contracts.Single(x => x.Code == contractCode);

      // A null or empty perk code means the contract has no participant perk, so no perk lookup is
      // made.
      var perkModel = string.IsNullOrEmpty(contract.ParticipantPerkCode)
          ? null
          : gameDataModel.Perks.Single(x => x.Code == contract.ParticipantPerkCode);

      var description = Translate(cardModel.DescriptionTranslation);
      description = description.Replace("<max_participants>", contract.MaxNumberOfParticipants.ToString());
      // The invariant culture keeps the decimal point fixed, so 1.5 always appears as "1.5"
      // whatever the player's locale.
      description = description.Replace("<bounty_multiplier>", contract.BountyMultiplier.ToString(CultureInfo.InvariantCulture));
      
      var perkStatsDescription = perkModel != null ? GetPerkFormattedDescription(perkModel) : string.Empty;
      description = description.Replace("<perk_stats_dynamic>", perkStatsDescription);

      return description;
    }
  }
}
