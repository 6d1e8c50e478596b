/*
 * Represents a campaign reward node that offers cards to pick from. Loading a save restores the
 * exact card codes it stored. A fresh node draws its cards from the reward's pool, using a Random
 * seeded with the node Id, so the same node id always gives the same draw. Both paths share a
 * private constructor that resolves the node, reward and reward-type models. A choice goes to
 * RewardNodeService, either directly through GetReward(cardCode) or through PreSelectCard followed
 * by GetReward(). Skip also goes to the service.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.SaveData.Models;
using System;

namespace Orx.Core.Domain
{
    public class RewardNode : ICardSelectProcessor
    {
        public int Id { get; }
        public RewardNodeModel RewardNodeModel { get; }
        
        public string CardSelectActionTranslation { get; }
        public SelectableCard[] CardsToSelect { get; }
        public RewardCardSelectMode SelectMode => _rewardModel.CardSelectMode;
        /// <summary>
        /// Skipping a reward node costs no corruption.
        /// </summary>
        public int SkipCorruptionPrice => 0;
        public string CardSelectActionIcon { get; }
        
        private readonly RewardNodeService _rewardNodeService;
        private readonly RewardModel _rewardModel;
        /// <summary>
        /// Null until PreSelectCard is called. GetReward() passes it on unchanged.
        /// </summary>
        private string _preSelectedCardCode;
        
        internal RewardNode(IGameDataManager gameDataManager, RewardNodeService rewardNodeService, RewardNodeSaveModel save) 
            : this(rewardNodeService, gameDataManager, save.Id, save.NodeCode)
        {
            var cardsToSelectCount = save.CardsToSelect.Length;
            CardsToSelect = new SelectableCard[cardsToSelectCount];
            
            for (var i = 0; i < cardsToSelectCount; i++)
            {
                CardsToSelect[i] = new SelectableCard(save.CardsToSelect[i], SelectableCard.RecommendationState.Undefined, false);
            }
        }
        
        internal RewardNode(IGameDataManager gameDataManager, RewardNodeService rewardNodeService, CampaignService campaignService) 
            : this(rewardNodeService, gameDataManager, campaignService.Campaign.ActiveNode.Id, campaignService.Campaign.ActiveNode.NodeCode)
        {
            // Seeding with the node Id makes the offered cards repeat for the same node, for
            // example after a reload that doesn't use the save path.
            var cards = RandomHelper.GetCards(new Random(Id), _rewardModel.Cards, RewardNodeModel.CardCount, 
                campaignService.Campaign.AvailableCampaignCards, false);
            
            var optionCount = cards.Length;
            CardsToSelect = new SelectableCard[optionCount];
            
            for (var i = 0; i < optionCount; i++)
            {
                CardsToSelect[i] = new SelectableCard(cards[i], SelectableCard.RecommendationState.Undefined, false);
            }
        }

        private RewardNode(RewardNodeService rewardNodeService, IGameDataManager gameDataManager, int nodeId, string nodeCode)
        {
            Id = nodeId;

            RewardNodeModel = gameDataManager.RewardNodes.GetItem(nodeCode);
            _rewardNodeService = rewardNodeService;
            _rewardModel = gameDataManager.Rewards.GetItem(RewardNodeModel.RewardCode);

            // The reward type gives the action text and icon shown for the selection.
            var rewardTypeModel = gameDataManager.RewardTypes[_rewardModel.RewardTypeCode];
            CardSelectActionTranslation = rewardTypeModel.ActionTranslation;
            CardSelectActionIcon = rewardTypeModel.Image;
        }

        public void Skip()
        {
            _rewardNodeService.Skip();
        }

        /// <summary>
        /// Remembers the card that GetReward() then takes.
        /// </summary>
        public void PreSelectCard(string cardCode, Guid? campaignCardId = null)
        {
            _preSelectedCardCode = cardCode;
        }

        public void GetReward()
        {
            GetReward(_preSelectedCardCode);
        }

        public void GetReward(string cardCode, Guid? campaignCardId = null)
        {
            _rewardNodeService.ReceiveReward(cardCode);
        }
    }
}
