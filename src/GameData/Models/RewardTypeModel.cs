/*
 * Plain data for a reward type, keyed by the RewardTypeCode enum that RewardModel also uses, with
 * translation keys and an image.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class RewardTypeModel
  {
    public RewardTypeCode Code { get; set; }   
    public string TitleTranslation { get; set; }
    public string ActionTranslation { get; set; }
    public string Image { get; set; }
  }
}
