/*
 * Finds the card's artifact by ArtifactCode, which must match exactly one, and returns the
 * artifact builder's parameters unchanged.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models.DescriptionBuilders.Artifacts;
using System.Linq;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Cards
{
  public static class FieldRepairsDescriptionBuilder
  {
    public static Dictionary<string, string> GetDescriptionParameters(CardModel cardModel, GameDataModel gameDataModel)
    {
      var artifactModel = gameDataModel.Artifacts.Single(x => x.Code == cardModel.ArtifactCode);
      return ArtifactFieldRepairsDescriptionBuilder.GetDescriptionParameters(artifactModel, gameDataModel);
    }
  }
}
