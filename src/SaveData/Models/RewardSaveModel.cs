/*
 * Saves a reward and checks it against loaded game data. The constructor copies the id, the reward
 * code and the selected card or campaign card, and it stores the generated card choices only when
 * the reward type needs them and there is at least one. ValidateData, called from the campaign
 * save models, looks up the reward code, the selected card code and each generated choice, logging
 * every missing one and still finishing all checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class RewardSaveModel : ISaveModel
    {
        public Guid Id { get; set; }
        public string RewardCode { get; set; }
        public string SelectedCardCode { get; set; }
        public Guid? SelectedCampaignCardId { get; set; }
        /// <summary>
        /// Typed as IEnumerable. The constructor stores a LINQ Select query, which is deferred, so
        /// its card codes are produced from reward.CardsToSelect each time it is enumerated.
        /// </summary>
        public IEnumerable<string> GeneratedCardToSelectCodes { get; set; }

        public RewardSaveModel()
        {

        }

        public RewardSaveModel(IReward reward)
        {
            Id = reward.Id;
            RewardCode = reward.RewardCode;
            // All three conditions must hold, and the && order makes the null check run before
            // Any. A type that needs choices but has a null or empty CardsToSelect leaves
            // GeneratedCardToSelectCodes null.
            if (reward.RewardTypeCode.CardsToSelectSaveRequired() &&
                reward.CardsToSelect != null && reward.CardsToSelect.Any())
                GeneratedCardToSelectCodes = reward.CardsToSelect.Select(x => x.CardCode);
            SelectedCardCode = reward.SelectedCardCode;
            SelectedCampaignCardId = reward.SelectedCampaignCardId;
        }

        /// <summary>
        /// Returns false if the reward code or any saved card code is unknown, and each failure is
        /// logged.
        /// </summary>
        public bool ValidateData(IGameDataManager gameDataManager)
        {
            var valid = true;
            if (!gameDataManager.Rewards.TryGetItem(RewardCode, out RewardModel _))
            {
                UnityConsole.LogError($"{typeof(RewardSaveModel)}: {RewardCode} has reward code that missing in GameDataManager");
                valid = false;
            }

            // A null or empty selection is treated as nothing picked and is not checked.
            if (!string.IsNullOrEmpty(SelectedCardCode) &&
                !gameDataManager.Cards.TryGetItem(SelectedCardCode, out CardModel _))
            {
                UnityConsole.LogError($"{typeof(RewardSaveModel)}: {RewardCode} has selected card code that missing in GameDataManager: {SelectedCardCode}");
                valid = false;
            }

            // Null when no choices were saved; then only the reward and the selected card are
            // checked.
            if (GeneratedCardToSelectCodes != null)
            {
                foreach (var cardCode in GeneratedCardToSelectCodes)
                {
                    if (!gameDataManager.Cards.TryGetItem(cardCode, out CardModel _))
                    {
                        UnityConsole.LogError($"{typeof(RewardSaveModel)}: {RewardCode} has generated card to select code that missing in GameDataManager: {cardCode}");
                        valid = false;
                    }
                }
            }


            return valid;
        }
    }
}
