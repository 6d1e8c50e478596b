/*
 * Finds the card's artifact by ArtifactCode, which must match exactly one, and hands it to the
 * artifact builder, returning its parameters as is.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  public static class FirstBloodDescriptionBuilder
  {
    public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
    {
      var artifactModel = gameDataModel.Artifacts.Single(x => x.Code == cardModel.ArtifactCode);
      return ArtifactFirstBloodDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
    }
  }
}
