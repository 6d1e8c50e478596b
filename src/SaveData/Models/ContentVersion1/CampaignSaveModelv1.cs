/*
 * Serializable campaign save state for the first content version. ValidateData checks the codes it
 * stores against the supplied game data: the campaign, available cards, each reward through its
 * own ValidateData, corruption and next-mission perks, and the post-question code. Each failed
 * check is logged and the scan goes on, so one call reports every bad reference and returns false
 * if any check failed. Artifacts, Cards, Acts and the other fields are not checked here.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData;
using Orx.Core.Utils;

namespace Orx.Core.SaveData.Models.ContentVersion1
{
    [Serializable]
    public class CampaignSaveModelv1 : ISaveModel
    {
        public string CampaignCode { get; set; }
        public string FractionCode { get; set; }
        public int Seed { get; set; }
        public string[] Artifacts { get; set; }
        public string[] Ascensions { get; set; }
        public List<string> EncounteredOrxCommanderCodes { get; set; }
        public CardSaveModel[] Cards { get; set; }
        public List<string> AvailableCampaignCards { get; set; }
        public HashSet<Guid> SavedRewardIds { get; set; }
        public List<string> RewardUsedCardCodes { get; set; }
        public List<string> RewardSelectedCardCodes { get; set; }
        public int CorruptionValue { get; set; }
        public ActSaveModelv1[] Acts { get; set; }
        public RewardSaveModel[] Rewards { get; set; }
        /// <summary>
        /// Each int key maps to an array of perk codes; ValidateData checks every code in every
        /// array.
        /// </summary>
        public Dictionary<int, string[]> CorruptionPerks { get; set; }
        public int EarnedExperience { get; set; }
        public CampaignStatisticSaveModel Statistic { get; set; }
        public HashSet<string> PassedQuestionCodes { get; set; }
        public string[] LastPassedNodePotsQuestionCodes { get; set; }
        public int? LastTryNodeActivateId { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
        public List<string> NextOneMissionPerks { get; set; }
        public string NextOneMissionWeather { get; set; }
        public HashSet<string> EncounteredNewArtifactCards { get; set; }
        public HashSet<string> EncounteredNewOrxCards { get; set; }
        public bool CampaignStartNotifyAppeared { get; set; }
        public bool IsHalloween { get; set; }

        public bool ValidateData(IGameDataManager gameDataManager)
        {
            var validationResult = true;
            // Only presence is checked; the found campaign is discarded.
            if (!gameDataManager.Campaigns.TryGetValue(CampaignCode, out _))
            {
                UnityConsole.LogError($"{typeof(CampaignSaveModelv1)}: {CampaignCode} campaign code is missing in GameDataManager: {CampaignCode}");
                validationResult = false;
            }
            // AvailableCampaignCards, CorruptionPerks and NextOneMissionPerks are enumerated
            // without a null check, so a save lacking any of them throws here instead of returning
            // false.
            foreach (var cardCode in AvailableCampaignCards)
            {
                if(gameDataManager.Cards.TryGetItem(cardCode, out _)) continue;
                UnityConsole.LogError($"{typeof(CampaignSaveModelv1)}: {CampaignCode} campaign has card code that missing in GameDataManager: {cardCode}");
                validationResult = false;
            }
            // Rewards may be null; each reward logs its own failures.
            if (Rewards != null)
            {
                foreach (var rewardSaveModel in Rewards)
                {
                    if(rewardSaveModel.ValidateData(gameDataManager)) continue;
                    validationResult = false;
                }
            }
            foreach (var cPerks in CorruptionPerks.Values)
            {
                foreach (var cPerk in cPerks)
                {
                    if(gameDataManager.Perks.TryGetItem(cPerk, out _)) continue;
                    UnityConsole.LogError($"{typeof(CampaignSaveModelv1)}: {CampaignCode} campaign has corruption perk that missing in GameDataManager: {cPerk}");
                    validationResult = false;
                }
            }
            foreach (var cPerk in NextOneMissionPerks)
            {
                if(gameDataManager.Perks.TryGetItem(cPerk, out _)) continue;
                UnityConsole.LogError($"{typeof(CampaignSaveModelv1)}: {CampaignCode} campaign has next one mission perk that missing in GameDataManager: {cPerk}");
                validationResult = false;
            }
            // A missing post-question model, or one with a null Code, passes; only a present code
            // absent from Questions fails.
            if (PostQuestionSaveModel?.Code != null && !gameDataManager.Questions.TryGetItem(PostQuestionSaveModel.Code, out _))
            {
                UnityConsole.LogError($"{typeof(CampaignSaveModelv1)}: {CampaignCode} campaign has post question save model that missing in GameDataManager: {PostQuestionSaveModel.Code}");
                validationResult = false;
            }
            return validationResult;
        }
    }
}
