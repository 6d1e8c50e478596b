using Orx.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
    /// <summary>
    /// Card form of witchbane ascension; forwards to the artifact builder.
    /// Card-side builder that forwards to the builder of the artifact named by the card's
    /// ArtifactCode.
    /// </summary>
    public static class WitchbaneAscensionDescriptionBuilder
    {
        public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
        {
            // Single throws when no artifact or more than one artifact matches the card's
            // ArtifactCode.
            ArtifactModel childComponent = gameDataModel.Artifacts.Single(x => x.Code == cardModel.ArtifactCode);
            return ArtifactWitchbaneAscensionDescriptionBuilder.GetDescriptionParameters(childComponent, gameDataModel);
        }
    }
}
