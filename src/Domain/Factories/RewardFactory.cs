/*
 * Builds one Reward per reward code, in input order, and passes one shared list of card codes to
 * every Reward constructor, so each Reward is built with the codes gathered from the rewards
 * before it. Null or empty input returns an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Factories
{
    public static class RewardFactory
    {
        public static Reward[] CreateRewards(string[] rewardCodes, IGameDataManager gameDataManager, ICampaignService campaignService)
        {
            if (rewardCodes == null || rewardCodes.Length < 1)
                return Array.Empty<Reward>();

            var rewardCount = rewardCodes.Length;

            var rewards = new Reward[rewardCount];

            var processedCardsCodes = new List<string>();

            for (var i = 0; i < rewardCount; i++)
            {
                var rewardCode = rewardCodes[i];
                var reward = new Reward(rewardCode, null, null, campaignService, gameDataManager, processedCardsCodes);
                rewards[i] = reward;

                // Only reward types whose code requires saving the cards to select add their
                // codes. For example, if the first reward offers cards A and B, the second reward
                // is constructed with the list [A, B].
                if (reward.RewardTypeCode.CardsToSelectSaveRequired())
                    processedCardsCodes.AddRange(reward.CardsToSelect.Select(x => x.CardCode));
            }

            return rewards;
        }
    }
}
