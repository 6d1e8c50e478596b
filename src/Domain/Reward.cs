/*
 * Builds, persists and applies one reward from a reward model. During a mission the reward goes
 * through the player deck service; without one it goes through the campaign service. Card-adding
 * rewards whose type needs its choices saved pick their candidate cards once: at creation, or from
 * the save model on load. The caller can then pre-select a card (saving the campaign), skip the
 * reward, or claim it with a card code, a campaign card id, or an enchant. A successful claim sets
 * IsReceived and raises OnReceived, and later claim calls then do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using Orx.Core.Common;

namespace Orx.Core.Domain
{
    [Serializable]
    public class Reward : BaseEntity, IReward
    {
        /// <summary>
        /// Raised by Skip and by Receive, and only after the reward's effect has been applied, so
        /// handlers see the updated deck or campaign.
        /// </summary>
        public event EventHandler OnReceived;

        private readonly IPlayerDeckService _playerDeckService;
        private readonly IGameDataManager _gameDataManager;
        private readonly IMissionDataManager _missionDataManager;
        private readonly ICampaignService _campaignService;

        /// <summary>
        /// Fixed list of candidate cards, set only when the reward type requires it to be saved; it
        /// stays null for every other type and when a loaded save has no codes.
        /// </summary>
        private readonly SelectableCard[] _generatedCardsToSelect;

        private readonly RewardModel _rewardModel;

        public bool IsReceived { get; private set; }

        public string RewardCode => _rewardModel.Code;

        public bool RewardIsSelected => !String.IsNullOrEmpty(SelectedCardCode);

        public string SelectedCardCode { get; private set; }
        public Guid? SelectedCampaignCardId { get; private set; }
        public RewardTypeCode RewardTypeCode => _rewardModel.RewardTypeCode;
        /// <summary>
        /// When no fixed list exists, a new list is asked from RewardHelper on every read, without
        /// the used-card codes given at creation.
        /// </summary>
        public SelectableCard[] CardsToSelect => _generatedCardsToSelect ?? RewardHelper.GetCardsToSelect(_rewardModel, _missionDataManager, _campaignService, _gameDataManager);
        public RewardCardSelectMode SelectMode => _rewardModel.CardSelectMode;
        public int SkipCorruptionPrice => _rewardModel.SkipCorruptionPrice;

        public string CardSelectActionTranslation { get; }
        public string CardSelectActionIcon { get; }

        /// <summary>
        /// Creates a new reward with a fresh id; usedCardCodes is passed only to the one-time
        /// candidate generation.
        /// </summary>
        public Reward(string rewardModelCode,
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager,
            ICampaignService campaignService,
            IGameDataManager gameDataManager,
            List<string> usedCardCodes = null)
            : this(Guid.NewGuid(), rewardModelCode, playerDeckService, gameDataManager, missionDataManager, campaignService)
        {
            // Candidates are generated here, not in the shared constructor, because a loaded
            // reward must reuse its saved list instead.
            if (_rewardModel.RewardTypeCode.CardsToSelectSaveRequired())
                _generatedCardsToSelect = RewardHelper.GetCardsToSelect(_rewardModel, missionDataManager, campaignService, gameDataManager, usedCardCodes);
        }

        /// <summary>
        /// Restores a reward from its save model, keeping its id, its saved candidates and any
        /// pre-selected card.
        /// </summary>
        internal Reward(RewardSaveModel rewardSaveModel,
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager,
            ICampaignService campaignService,
            IGameDataManager gameDataManager)
            : this(rewardSaveModel.Id, rewardSaveModel.RewardCode, playerDeckService, gameDataManager, missionDataManager, campaignService)
        {
            if (_rewardModel.RewardTypeCode.CardsToSelectSaveRequired())
            {
                // A missing list is logged, not thrown, so loading goes on; the reward then falls
                // back to the computed CardsToSelect.
                if (rewardSaveModel.GeneratedCardToSelectCodes == null)
                    UnityConsole.LogError($"{nameof(rewardSaveModel)}.{nameof(rewardSaveModel.GeneratedCardToSelectCodes)} is NULL!");
                else
                    _generatedCardsToSelect = rewardSaveModel.GeneratedCardToSelectCodes.Select(x => new SelectableCard(x)).ToArray();
            }

            SelectedCardCode = rewardSaveModel.SelectedCardCode;
            SelectedCampaignCardId = rewardSaveModel.SelectedCampaignCardId;
        }

        /// <summary>
        /// Shared setup for both public paths: stores the services and reads the reward model and
        /// its reward type model from game data.
        /// </summary>
        Reward(Guid id,
            string rewardCode,
            IPlayerDeckService playerDeckService,
            IGameDataManager gameDataManager,
            IMissionDataManager missionDataManager,
            ICampaignService campaignService) : base(id)
        {
            _playerDeckService = playerDeckService;
            _gameDataManager = gameDataManager;
            _missionDataManager = missionDataManager;
            _campaignService = campaignService;

            _rewardModel = gameDataManager.Rewards.GetItem(rewardCode);

            // The type model gives the label and icon shown for the card-select action.
            RewardTypeModel rewardTypeModel = gameDataManager.RewardTypes[_rewardModel.RewardTypeCode];

            CardSelectActionTranslation = rewardTypeModel.ActionTranslation;
            CardSelectActionIcon = rewardTypeModel.Image;
        }

        /// <summary>
        /// Pays the skip price only when it is non-zero, then marks the reward received without
        /// applying any card effect.
        /// </summary>
        public void Skip()
        {
            if (SkipCorruptionPrice != 0)
                _campaignService.PayCorruption(SkipCorruptionPrice);

            IsReceived = true;
            OnReceived?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ignored once received, and rejected for any type but EnchantCard; Receive runs only
        /// after the enchant call returns.
        /// </summary>
        public void EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            if (IsReceived)
                return;

            if (_rewardModel.RewardTypeCode != RewardTypeCode.EnchantCard)
                throw new ApplicationException($"Reward of type {_rewardModel.RewardTypeCode} does not support EnchantCard action.");

            // The player deck service is present during a mission, so the change goes to the live
            // deck; otherwise the campaign deck is changed.
            if (_playerDeckService != null)
            {
                _playerDeckService.EnchantCard(campaignCardId, enchantCode);
            }
            else
            {
                _campaignService.EnchantCard(campaignCardId, enchantCode);
            }

            Receive();
        }

        /// <summary>
        /// Stores a choice without applying it and saves the campaign so the choice survives a
        /// reload; the values are not checked against the candidates here.
        /// </summary>
        public void PreSelectCard(String cardCode, Guid? campaignCardId)
        {
            SelectedCardCode = cardCode;
            SelectedCampaignCardId = campaignCardId;
            _campaignService.Save(_campaignService.Campaign);
        }

        public void ClearSelectedCard()
        {
            SelectedCardCode = null;
            SelectedCampaignCardId = null;
            _campaignService.Save(_campaignService.Campaign);
        }

        /// <summary>
        /// Claims the reward from the stored pre-selection, if there is one.
        /// </summary>
        public void GetReward()
        {
            if (!String.IsNullOrEmpty(SelectedCardCode))
            {
                GetReward(SelectedCardCode, SelectedCampaignCardId);
                return;
            }

            // With no pre-selection, only BanOther mode claims anything: every generated candidate
            // goes through the code path, then the reward is received. In any other mode nothing
            // happens and IsReceived stays false.
            if (_rewardModel.CardSelectMode == RewardCardSelectMode.BanOther)
            {
                foreach(var card in _generatedCardsToSelect)
                    SelectCardInner(card.CardCode);
                
                Receive();
            }
        }

        /// <summary>
        /// Claims the reward with an explicit choice; a second call after receipt does nothing.
        /// </summary>
        public void GetReward(String cardCode, Guid? campaignCardId = null)
        {
            if (IsReceived)
                return;

            // A campaign card id takes precedence; when it is given, cardCode is not used.
            if (campaignCardId.HasValue)
                SelectCardInner(campaignCardId.Value);
            else
                SelectCardInner(cardCode);

            // Reached only if the selection did not throw, so a rejected choice leaves the reward
            // unreceived.
            Receive();
        }

        void Receive()
        {
            IsReceived = true;
            OnReceived?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Applies a card-code choice. Only the three card-adding types accept it, and the code
        /// must be one of the generated candidates.
        /// </summary>
        void SelectCardInner(String cardCode)
        {
            switch (_rewardModel.RewardTypeCode)
            {
                case RewardTypeCode.AddCard:
                case RewardTypeCode.AddRandomOrxCard:
                case RewardTypeCode.AddRandomCard:
                    {
                        if (_generatedCardsToSelect.All(x => x.CardCode != cardCode))
                            throw new ApplicationException($"Generated list of cards does not contain {cardCode}.");

                        if (_playerDeckService != null)
                        {
                            // The second argument is passed as true when a card is added to the
                            // mission draw deck.
                            _playerDeckService.AddCardToDrawDeck(cardCode, true);
                        }
                        else
                        {
                            _campaignService.AddCard(cardCode);
                        }

                        break;
                    }

                default:
                    throw new ApplicationException($"Reward of type {_rewardModel.RewardTypeCode} does not support SelectCard By CardCode action.");
            }
        }

        /// <summary>
        /// Applies a choice that names an existing card by campaign id. The card's presence is
        /// checked before the type is checked, so a missing card is reported even for an
        /// unsupported type.
        /// </summary>
        void SelectCardInner(Guid campaignCardId)
        {
            EnsureCardExists(campaignCardId);

            switch (_rewardModel.RewardTypeCode)
            {
                case RewardTypeCode.DuplicateCard:
                    {
                        if (_playerDeckService != null)
                        {
                            _playerDeckService.DuplicateCard(campaignCardId);
                        }
                        else
                        {
                            _campaignService.DuplicateCard(campaignCardId);
                        }

                        break;
                    }

                case RewardTypeCode.RemoveCard:
                    {
                        if (_playerDeckService != null)
                        {
                            _playerDeckService.DeleteCard(campaignCardId);
                        }
                        else
                        {
                            _campaignService.DeleteCard(campaignCardId);
                        }

                        break;
                    }

                case RewardTypeCode.UpgradeCard:
                    {
                        if (_playerDeckService != null)
                        {
                            _playerDeckService.UpgradeCard(campaignCardId);
                        }
                        else
                        {
                            _campaignService.UpgradeCard(campaignCardId);
                        }

                        break;
                    }
                default:
                    throw new ApplicationException($"Reward of type {_rewardModel.RewardTypeCode} does not support SelectCard By Card Id action.");
            }
        }

        void EnsureCardExists(Guid campaignCardId)
        {
            // The lookup uses the mission's campaign cards when a mission data manager exists, and
            // otherwise the campaign's own cards. This choice depends on the mission data manager,
            // while the actions above depend on the player deck service.
            var cardExists = _missionDataManager != null
                ? _missionDataManager.CurrentCampaignCards.ContainsKey(campaignCardId)
                : _campaignService.Campaign.Cards.ContainsKey(campaignCardId);

            if (!cardExists)
                throw new ApplicationException($"Current deck does not contain a card with Id = {campaignCardId}.");
        }
    }
}
