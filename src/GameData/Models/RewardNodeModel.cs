/*
 * Describes a reward node by translation keys, a node view code, a card count and a reward code.
 * Its Validate checks nothing, so these codes are not resolved here.
 */
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class RewardNodeModel : IEntityModel
  {
    public string Code { get; set; }
    public string TitleTranslation { get; set; }
    public string DescriptionTranslation { get; set; }
    public string NodeViewCode { get; set; }
    public int CardCount { get; set; }
    public string RewardCode { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
    }
  }
}
