/*
 * Resolves a card's artifact by ArtifactCode and returns the artifact builder's description
 * parameters for it.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  /// <summary>
  /// Card form of witchbane ascension; forwards to the artifact builder.
  /// </summary>
  public static class WitchbaneAscensionDescriptionBuilder
  {
    public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
    {
      // Single throws when no artifact, or more than one, carries the card's code.
      var artifactModel = gameDataModel.Artifacts.Single(x => x.Code == cardModel.ArtifactCode);
      return ArtifactWitchbaneAscensionDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
    }
  }
}
