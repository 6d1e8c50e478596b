/*
 * Applies a chosen enchant to a campaign card and then finishes the active campaign node. The
 * card-selection label and icon come from the enchant-card reward type's data.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain
{
    public class EnchantNode : IEnchantProcessor
    {
        private readonly CampaignService _campaignService;

        public string CardSelectActionTranslation { get; }
        public string CardSelectActionIcon { get; }

        internal EnchantNode(IGameDataManager gameDataManager, CampaignService campaignService)
        {
            _campaignService = campaignService;

            var rewardType = gameDataManager.RewardTypes[RewardTypeCode.EnchantCard];
            CardSelectActionTranslation = rewardType.ActionTranslation;
            CardSelectActionIcon = rewardType.Image;
        }

        public void EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            // The enchant goes in before the active node is finished, so the card change is
            // already made when the node closes.
            _campaignService.EnchantCard(campaignCardId, enchantCode);

            _campaignService.FinishActiveNode(null);
        }
    }
}
