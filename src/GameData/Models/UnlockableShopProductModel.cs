/*
 * Product entry whose reward is linked in two steps. RewardCode comes from data, and SetReward
 * later stores the matching RewardModel.
 */
using System;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class UnlockableShopProductModel
    {
        public int CorruptionRequirement { get; set; }

        public string RewardCode { get; set; }

        public RewardModel Reward { get; private set; }

        public void SetReward(RewardModel reward)
        {
            Reward = reward;
        }

        /// <summary>
        /// Must run after SetReward. It logs an empty RewardCode and stops; otherwise it logs when
        /// Reward is still null.
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrEmpty(RewardCode))
            {
                Debug.LogError($"{GetType().Name} - Field 'RewardCode' is EMPTY!");
                return;
            }

            if (Reward == null)
            {
                Debug.LogError($"{GetType().Name} - Reward 'RewardCode' is not FOUND!");
            }
        }
    }
}
