/*
 * Looks up the card's artifact by ArtifactCode and passes it to the wooden toys artifact builder,
 * whose parameters it returns.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  /// <summary>
  /// Card form of wooden toys; forwards to the artifact builder.
  /// </summary>
  public static class WoodenToysDescriptionBuilder
  {
    public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
    {
      // Throws unless exactly one artifact has that code.
      var artifactModel = gameDataModel.Artifacts.Single(x => x.Code == cardModel.ArtifactCode);
      return ArtifactWoodenToysDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
    }
  }
}
