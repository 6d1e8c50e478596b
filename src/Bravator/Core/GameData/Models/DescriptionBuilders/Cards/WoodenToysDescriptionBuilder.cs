using Orx.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
    /// <summary>
    /// Card form of wooden toys; forwards to the artifact builder.
    /// Card-side builder whose placeholder values all come from the linked artifact's builder.
    /// </summary>
    public static class WoodenToysDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
        {
            // Single throws unless exactly one artifact carries the card's ArtifactCode.
            ArtifactModel childComponent = gameDataModel.Artifacts.Single(x => x.Code == cardModel.ArtifactCode);
            return ArtifactWoodenToysDescriptionBuilder.GetDescriptionParameters(childComponent, gameDataModel);
        }
    }
}
