/*
 * Describes a reward: its type, how cards are chosen, weight or count maps keyed by tier, rarity
 * and card super type, an optional card map, and prices and counts. Validate logs missing settings
 * and never throws.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class RewardModel : IEntityModel
  {
    public string Code { get; set; }

    public RewardTypeCode RewardTypeCode { get; set; }
    public RewardCardSelectMode CardSelectMode { get; set; }
    public bool AddCampaignRewardIncrements { get; set; }
    
    public Dictionary<int, int> Tiers { get; set; }
    public Dictionary<CardRareType, int> RareTypes { get; set; }
    public Dictionary<CardSuperType, int> CardSuperTypes { get; set; }
    public string RewardCardTag { get; set; }

    public Dictionary<string, int> Cards { get; set; }

    public int RewardAddCardCount { get; set; }
    public int SkipCorruptionPrice { get; set; }
    public CardFractionCode CardFraction { get; set; }
    public string AnswerActionDescriptionTranslation { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
      // The three checks are independent, so one reward can log up to three errors.
      if (RewardTypeCode == RewardTypeCode.Undefined)
      {
        UnityEngine.Debug.LogError($"{GetType().Name} '{Code}' - RewardTypeCode is missing!");        
      }

      // Cards is required only for AddCard rewards, and only null is reported. Example: AddCard
      // with an empty Cards map passes, while AddCard with no Cards logs an error.
      if (RewardTypeCode == RewardTypeCode.AddCard && Cards == null)
      {
        UnityEngine.Debug.LogError($"{GetType().Name} '{Code}' - 'Cards' field is missing!");        
      }

      if (CardSelectMode == RewardCardSelectMode.Undefined)
      {
        UnityEngine.Debug.LogError($"{GetType().Name} '{Code}' - CardSelectMode is missing!");
      }
    }
  }
}
