using Orx.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
    /// <summary>
    /// Card form of talisman of duality; forwards to the artifact builder.
    /// Card-side builder for this card: its placeholder values come entirely from the linked
    /// artifact's builder.
    /// </summary>
    public static class TalismanOfDualityDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
        {
            // Single throws unless exactly one artifact has the card's ArtifactCode, so a missing
            // or duplicated code fails here.
            ArtifactModel childComponent = gameDataModel.Artifacts.Single(x => x.Code == cardModel.ArtifactCode);
            return ArtifactTalismanOfDualityDescriptionBuilder.GetDescriptionParameters(childComponent, gameDataModel);
        }
    }
}
