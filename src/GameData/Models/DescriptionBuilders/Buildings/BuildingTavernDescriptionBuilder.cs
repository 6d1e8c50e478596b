/*
 * Reuses the tavern card's description values for the building that card spawns. When no card
 * spawns it, an empty set is returned.
 */
using Orx.Core.GameData.Models.DescriptionBuilders.Cards;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Buildings
{
    public static class BuildingTavernDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(BuildingModel model, GameDataModel gameDataModel)
        {
            var descriptionParameters = new Dictionary<string, string>();
            
            // SingleOrDefault gives null when no card matches, but throws when two or more cards
            // spawn this building.
            var cardModel = gameDataModel.Cards.SingleOrDefault(x => x.SpawnObjectCode == model.Code);
            if (cardModel != null)
            {
                descriptionParameters = CardTavernDescriptionBuilder.GetDescriptionParameters(cardModel, gameDataModel);
            }

            return descriptionParameters;
        }
    }
}
