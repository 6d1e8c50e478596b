/*
 * Picks a description builder for a card, building or artifact by matching its exact code string
 * in one of three overloads. Most branches ask a builder for a placeholder-to-value dictionary and
 * hand it, with the model's DescriptionTranslation key, to FormatDescription, which translates the
 * key and substitutes each placeholder. Relic, contract and holiday card branches return finished
 * text from their own builders instead. Any code not listed yields null. A building or artifact is
 * described through its own overload, so the argument type picks the switch.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Models.DescriptionBuilders.Buildings;
using Orx.Core.GameData.Models.DescriptionBuilders.Cards;
using Orx.Core.LocalizationData;

namespace Orx.Core.GameData.Models.DescriptionBuilders
{
  /// <summary>
  /// Maps a card, building or artifact code to the builder for its description. Tier variants share
  /// one builder, so a new tier only needs its own case label here.
  /// </summary>
  public static class DescriptionBuilderFactory
	{
		#region GetDescription
		
		/// <summary>
		/// Returns null for any unlisted code, so callers must fall back to the plain translation.
		/// Lookup failures inside the builders throw and are not caught here.
		/// </summary>
		public static string GetDescription(CardModel cardModel, GameDataModel gameDataModel)
    {
			// Assigned in each dictionary branch just before FormatDescription reads it; branches
			// that return finished text never touch it.
			Dictionary<string, string> formatParameters;

			// The string switch compares codes ordinally and is case-sensitive, and a null Code
			// matches no label, so it falls to default and returns null.
			switch (cardModel.Code)
      {
				// The revenge builder finds the tile whose Code equals the card code, so every
				// tier card needs its own tile entry; it fills <PercentOfDamage>, <AttackRange>
				// and <FrequencySec>.
				case "bastion_revenge":
         	case "bastion_revenge_tier_2":
         	case "bastion_revenge_tier_3":
         		formatParameters = BastionRevengeDescriptionBuilder.GetCardDescriptionParameters(cardModel, gameDataModel);
				 		return FormatDescription(cardModel.DescriptionTranslation, formatParameters);

				// The brander fills only <HealthBasedDamagePercentage> and <AttackRange>, so a
				// brander text that uses <FrequencySec> would show that token unchanged.
				case "bastion_brander":
				case "bastion_brander_tier_2":
				case "bastion_brander_tier_3":
					formatParameters = BastionBranderDescriptionBuilder.GetCardDescriptionParameters(cardModel, gameDataModel);
				 	return FormatDescription(cardModel.DescriptionTranslation, formatParameters);
				
				// The {1} and {3} keys are swapped in by plain string replacement, not
				// string.Format, so the translation must contain those exact brace tokens.
				case "building_architect_camp":
				case "building_architect_camp_tier_2":
				case "building_architect_camp_tier_3":
					formatParameters = CardArchitectDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);
					
				// Same keys as the architect card, but here {3} carries the perk's
				// SpellPriceDiscount flat value.
				case "building_tavern":
				case "building_tavern_tier_2":
				case "building_tavern_tier_3":
					formatParameters = CardTavernDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);

				// <CooldownSec> is the raw setting string, while <FreezeSec> comes from
				// DeactivateInSec.ToString(), which uses the current culture.
				case "runic_altar":
				case "runic_altar_tier_2":
				case "runic_altar_tier_3":
					formatParameters = RunicAltarDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);
					
				case "card_artifact_witchbane_ascension":
					formatParameters = WitchbaneAscensionDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);
					
				case "card_artifact_talisman_of_duality":
					formatParameters = TalismanOfDualityDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);
					
				// Field repairs, first blood and iron curtain cards resolve their ArtifactCode and
				// reuse the artifact builders, so they get the same parameters as the matching
				// artifact branch below.
				case "card_artifact_field_repairs":
					formatParameters = FieldRepairsDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);
					
				case "card_artifact_first_blood":
					formatParameters = FirstBloodDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);
					
				case "card_artifact_iron_curtain":
					formatParameters = IronCurtainDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);

				case "card_artifact_wooden_toys":
					formatParameters = WoodenToysDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
					return FormatDescription(cardModel.DescriptionTranslation, formatParameters);

				// All three relic families share one builder; which relic is shown comes from the
				// spell's WonderCode and the wonder's RelicCode settings, not from the card code.
				case "wonder_find_relic_common":
				case "wonder_find_relic_common_tier_2":
				case "wonder_find_relic_common_tier_3":
				case "wonder_find_relic_water":
				case "wonder_find_relic_water_tier_2":
				case "wonder_find_relic_water_tier_3":
				case "wonder_find_relic_wind":
				case "wonder_find_relic_wind_tier_2":
				case "wonder_find_relic_wind_tier_3":
					// Relic, contract and holiday builders return finished text and skip
					// FormatDescription, because they add text such as perk lines rather than only
					// replacing placeholders.
					return RelicDescriptionBuilder.GetDescription(cardModel, gameDataModel);
         
				#region Contracts

				// The lords will group alone has a tier_0 variant.
				case "card_contract_lords_will_tier_0":
				case "card_contract_lords_will":
				case "card_contract_lords_will_tier_2":
				case "card_contract_lords_will_tier_3":
				case "card_contract_phoenix_blaze":
				case "card_contract_phoenix_blaze_tier_2":
				case "card_contract_phoenix_blaze_tier_3":
				case "card_contract_seal_of_the_ancients":
				case "card_contract_seal_of_the_ancients_tier_2":
				case "card_contract_seal_of_the_ancients_tier_3":
				case "card_contract_storm_is_here":
				case "card_contract_storm_is_here_tier_2":
				case "card_contract_storm_is_here_tier_3":
					// The contract builder fills <max_participants>, <bounty_multiplier> and
					// <perk_stats_dynamic> itself.
					return ContractDescriptionBuilder.GetDescription(cardModel, gameDataModel);

				#endregion

				#region Holidays

				case "card_holiday_sun":
				case "card_holiday_sun_tier_2":
				case "card_holiday_sun_tier_3":
					// Holiday cards are described through the building they spawn, so card and
					// building text stay the same.
					return HolidaySunDescriptionBuilder.GetCardDescription(GetSpawnBuildingModel(cardModel, gameDataModel), gameDataModel);
				
				// Card and building holiday codes differ, as in card_holiday_moon and
				// building_boreal_holiday_moon; they are linked only through the card's
				// SpawnObjectCode, not by name.
				case "card_holiday_moon":
				case "card_holiday_moon_tier_2":
				case "card_holiday_moon_tier_3":
					return HolidayMoonDescriptionBuilder.GetCardDescription(GetSpawnBuildingModel(cardModel, gameDataModel), gameDataModel);

				case "card_holiday_sage":
				case "card_holiday_sage_tier_2":
				case "card_holiday_sage_tier_3":
					return SageHolidayDescriptionBuilder.GetCardDescription(GetSpawnBuildingModel(cardModel, gameDataModel), gameDataModel);

        #endregion

        // A new tier such as a fourth bastion_revenge tier would land here and get null until its
        // case label is added.
        default:
					return null;
			}
		}
		
    /// <summary>
    /// Only architect, tavern and holiday buildings have built descriptions; every other building
    /// gets null.
    /// </summary>
    public static string GetDescription(BuildingModel model, GameDataModel gameDataModel)
    {
			Dictionary<string, string> formatParameters;
			
			switch (model.Code)
      {
        // These codes match the card cases above, but here the building builders take the
        // BuildingModel directly rather than going through a card.
        case "building_architect_camp":
        case "building_architect_camp_tier_2":
        case "building_architect_camp_tier_3":
          formatParameters = BuildingArchitectDescriptionBuilder.GetDescriptionParameters(model, gameDataModel);
          return FormatDescription(model.DescriptionTranslation, formatParameters);

        case "building_tavern":
        case "building_tavern_tier_2":
        case "building_tavern_tier_3":
          formatParameters = BuildingTavernDescriptionBuilder.GetDescriptionParameters(model, gameDataModel);
          return FormatDescription(model.DescriptionTranslation, formatParameters);
					
				#region Holidays

				// The same holiday builder class serves both sides: buildings call
				// GetBuildingDescription, while holiday cards call GetCardDescription with their
				// spawned building.
				case "building_boreal_holiday_sun":
				case "building_boreal_holiday_sun_tier_2":
				case "building_boreal_holiday_sun_tier_3":
					return HolidaySunDescriptionBuilder.GetBuildingDescription(model, gameDataModel);
				
				case "building_boreal_holiday_moon":
				case "building_boreal_holiday_moon_tier_2":
				case "building_boreal_holiday_moon_tier_3":
					return HolidayMoonDescriptionBuilder.GetBuildingDescription(model, gameDataModel);
				
				case "building_boreal_holiday_sage":
				case "building_boreal_holiday_sage_tier_2":
				case "building_boreal_holiday_sage_tier_3":
					return SageHolidayDescriptionBuilder.GetBuildingDescription(model, gameDataModel);

        #endregion

        // Bastion, runic altar and all other building codes are unlisted here and return null.
        default:
          return null;
      }
		}

    /// <summary>
    /// Artifact codes drop the card_ prefix that the matching artifact cards use. Those cards reach
    /// these same builders through their ArtifactCode.
    /// </summary>
    public static string GetDescription(ArtifactModel artifactModel, GameDataModel gameDataModel)
    {
      Dictionary<string, string> formatParameters;
      // No tier variants are listed for artifacts, so each artifact code has exactly one label.
      switch (artifactModel.Code)
      {
        case "artifact_talisman_of_duality":
          formatParameters = Artifacts.ArtifactTalismanOfDualityDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
          return FormatDescription(artifactModel.DescriptionTranslation, formatParameters);
        
        case "artifact_field_repairs":
          formatParameters = Artifacts.ArtifactFieldRepairsDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
          return FormatDescription(artifactModel.DescriptionTranslation, formatParameters);
          
        case "artifact_witchbane_ascension":
          formatParameters = Artifacts.ArtifactWitchbaneAscensionDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
          return FormatDescription(artifactModel.DescriptionTranslation, formatParameters);
          
        case "artifact_first_blood":
          formatParameters = Artifacts.ArtifactFirstBloodDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
          return FormatDescription(artifactModel.DescriptionTranslation, formatParameters);
          
        case "artifact_iron_curtain":
          formatParameters = Artifacts.ArtifactIronCurtainDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
          return FormatDescription(artifactModel.DescriptionTranslation, formatParameters);
          
        case "artifact_wooden_toys":
          formatParameters = Artifacts.ArtifactWoodenToysDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
          return FormatDescription(artifactModel.DescriptionTranslation, formatParameters);
          
        // An unlisted artifact code returns null, like the other overloads.
        default:
          return null;
      }
    }
    
    #endregion

    /// <summary>
    /// A null parameter set gives null rather than the raw translation. Placeholders are replaced
    /// in dictionary order with plain string replacement, so a key that occurs inside another key's
    /// value would replace that value as well.
    /// </summary>
    private static string FormatDescription(string descriptionTranslation,
      Dictionary<string, string> formatParameters)
    {
      // For example, the text "Deals <PercentOfDamage>% within <AttackRange>" with the pairs
      // <PercentOfDamage>=30 and <AttackRange>=5 becomes "Deals 30% within 5"; a placeholder with
      // no entry in the dictionary stays in the text verbatim.
      if (formatParameters != null)
      {
        // Values from the builders are inserted as they are and never translated; only the
        // template text goes through Translate.
        var description = LocalizationDataManager.Translate(descriptionTranslation);

        // Each Replace changes every occurrence, so a placeholder used twice is filled twice. A
        // null value removes the placeholder, and an empty key makes Replace throw
        // ArgumentException.
        foreach (var keyValue in formatParameters)
          description = description.Replace(keyValue.Key, keyValue.Value);

        return description;
      }
      // Reached only when a builder hands back null; the caller then returns null, just as it does
      // for an unlisted code.
      return null;
    }

    /// <summary>
    /// Called only from the holiday card branches, to find the building those cards are described
    /// through.
    /// </summary>
    private static BuildingModel GetSpawnBuildingModel(CardModel cardModel, GameDataModel gameDataModel)
    {
      // Throws unless exactly one building matches the card's SpawnObjectCode.
      return gameDataModel.Buildings.Single(x => x.Code == cardModel.SpawnObjectCode);
    }
	}
}
