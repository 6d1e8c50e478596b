/*
 * Declares the contract for a campaign run. A run starts from campaign, fraction and subfraction
 * codes plus the chosen ascension codes. Callers then move through nodes and acts, edit the run's
 * deck, rewards, crowns and corruption, and use the crown shop. The properties expose the current
 * run state and the last node result.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Cards;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public interface ICampaignService
    {
        Campaign Campaign { get; }
        UpgradeNode UpgradeNode { get; }
        EnchantNode EnchantNode { get; }
        FinishNodeResult LastNodeResult { get; }
        CrownShop CrownShop { get; }

        /// <summary>
        /// Callers that omit withForce pass false.
        /// </summary>
        void StartCampaign(string campaignCode, string fractionCode, string subFractionCode, List<string> selectedAscensionCodes, bool withForce = false);
        bool TryActivateNode(int? nodeId);
        void FinishActiveAct();
        /// <summary>
        /// The parameters may be omitted, in which case null is passed. The returned result has the
        /// same type that LastNodeResult exposes.
        /// </summary>
        FinishNodeResult FinishActiveNode(FinishNodeParameters parameters = null);
        void QuestionPassed(string code);
        CampaignResult AbandonRun();
        void AddReward(string rewardCode);
        void RewardFinish();
        void AddCard(string cardCode);
        void DuplicateCard(Guid campaignCardId);
        void DeleteCard(Guid campaignCardId);
        void UpgradeCard(Guid campaignCardId);
        void EnchantCard(Guid campaignCardId, EnchantCode enchantCode);
        void PayCorruption(int price);
        void AddCrown(int crownCount);
        void RemoveCardFromDeckByCrownShop(Guid campaignCardId);
        bool TryBuyCardFromCrownShop(CrownShopCardToOffer offer);
        void ChangeCorruptionByCrownShop(int corruptionValue);
        void CrownShopClosedByUser();
        void AddPerkToNextMission(string perkCode);
        void SetWeatherToNextMission(string weatherCode);
        /// <summary>
        /// Both this and AbandonRun return a CampaignResult, so either way of ending a run yields
        /// the same result type.
        /// </summary>
        CampaignResult TryFinishCampaign();
        void Save(Campaign campaign);
    }
}
