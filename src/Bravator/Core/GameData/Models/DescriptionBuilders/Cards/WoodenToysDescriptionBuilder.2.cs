using Bravator.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Collections.Generic;
using System.Linq;

namespace Bravator.Core.GameData.Models.DescriptionBuilders.Cards
{
    /// <summary>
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
