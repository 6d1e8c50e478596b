/*
 * Runs a campaign node where the player picks one card to upgrade. The choices come from the
 * shared reward helper for the upgrade-card reward type. Upgrading a card or skipping both end the
 * active node through the campaign service.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    public class UpgradeNode : ICardSelectProcessor
    {
        private readonly CampaignService _campaignService;

        internal UpgradeNode(IGameDataManager gameDataManager, CampaignService campaignService)
        {
            _campaignService = campaignService;
            // The action text and icon come from the upgrade-card reward type. They are read once
            // here and kept in get-only properties.
            RewardTypeModel upgradeReward = gameDataManager.RewardTypes[RewardTypeCode.UpgradeCard];
            CardSelectActionTranslation = upgradeReward.ActionTranslation;
            CardSelectActionIcon = upgradeReward.Image;
        }

        public string CardSelectActionTranslation { get; }
        public SelectableCard[] CardsToSelect
        {
            // Recomputed on every read, because the getter calls the helper each time. It passes
            // no extra filters and uses the global game data instance, not the one given to the
            // constructor.
            get => RewardHelper.GetCardsToSelect(RewardTypeCode.UpgradeCard, null,null, _campaignService, GameDataManager.Instance);
        }

        public RewardCardSelectMode SelectMode => RewardCardSelectMode.SelectOne;
        /// <summary>
        /// Skipping this node costs nothing.
        /// </summary>
        public int SkipCorruptionPrice => 0;

        public string CardSelectActionIcon { get; }

        public void Skip()
        {
            _campaignService.FinishActiveNode();
        }

        public void PreSelectCard(string cardCode, Guid? campaignCardId = null)
        {
            throw new NotImplementedException();
        }

        public void PreSelectCard(string cardCode)
        {
            throw new NotImplementedException();
        }

        public void GetReward()
        {
            throw new NotImplementedException();
        }

        public void GetReward(string cardCode, Guid? campaignCardId = null)
        {
            // The card is chosen by its campaign id, not its code, so a call without an id fails
            // before anything changes. The upgrade is applied before the node is finished.
            if (!campaignCardId.HasValue) throw new ApplicationException("UpgradeNode: Please pass campaignCardId to upgrade card!");
            _campaignService.UpgradeCard(campaignCardId.Value);
            _campaignService.FinishActiveNode();
        }
    }
}
