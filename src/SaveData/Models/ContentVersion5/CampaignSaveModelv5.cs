/*
 * Version 5 save shape of a campaign, storing acts as ActSaveModelv1 and corruption perks keyed by
 * an int, with a ValidateData check against loaded game data. The check looks up the campaign
 * code, each available card, each reward through RewardSaveModel.ValidateData, every perk code in
 * every CorruptionPerks entry, each next-mission perk and the post question code. A failed lookup
 * logs an error and marks the result false, but all remaining checks still run, so one call lists
 * every missing code.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models.ContentVersion1;
using Orx.Core.Utils;

namespace Orx.Core.SaveData.Models.ContentVersion5
{
    [Serializable]
    public class CampaignSaveModelv5 : ISaveModel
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
        public Dictionary<int, string[]> CorruptionPerks { get; set; }
        public int EarnedExperience { get; set; }
        public CampaignStatisticSaveModel Statistic { get; set; }
        public HashSet<string> PassedQuestionCodes { get; set; }
        /// <summary>
        /// ValidateData does not read this array.
        /// </summary>
        public string[] LastPassedNodePotsQuestionCodes { get; set; }
        public int? LastTryNodeActivateId { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
        public List<string> NextOneMissionPerks { get; set; }
        public string NextOneMissionWeather { get; set; }
        public HashSet<string> EncounteredNewArtifactCards { get; set; }
        public HashSet<string> EncounteredNewOrxCards { get; set; }
        public bool CampaignStartNotifyAppeared { get; set; }
        public CampaignMode CampaignMode { get; set; }

        /// <summary>
        /// Returns true only if every lookup succeeds. AvailableCampaignCards, CorruptionPerks and
        /// NextOneMissionPerks are enumerated without a null guard, so they must be non-null, and
        /// so must each perk array in the dictionary. Rewards and PostQuestionSaveModel may be
        /// null.
        /// </summary>
        public bool ValidateData(IGameDataManager gameDataManager)
        {
            var valid = true;
            if (!gameDataManager.Campaigns.TryGetValue(CampaignCode, out CampaignModel _))
            {
                UnityConsole.LogError(
                    $"{typeof(CampaignSaveModelv5)}: {CampaignCode} campaign code is missing in GameDataManager: {CampaignCode}");
                valid = false;
            }

            foreach (var cardCode in AvailableCampaignCards)
            {
                if (!gameDataManager.Cards.TryGetItem(cardCode, out CardModel _))
                {
                    UnityConsole.LogError(
                        $"{typeof(CampaignSaveModelv5)}: {CampaignCode} campaign has card code that missing in GameDataManager: {cardCode}");
                    valid = false;
                }

            }

            if (Rewards != null)
            {
                foreach (var reward in Rewards)
                {
                    if (!reward.ValidateData(gameDataManager))
                    {
                        valid = false;
                    }
                }
            }

            // Walks every perk array regardless of its key; for example, entries 1 → [a, b] and 3
            // → [c] lead to three perk lookups. The int keys themselves are not checked.
            foreach (var perkCodes in CorruptionPerks.Values)
            {
                foreach (var perkCode in perkCodes)
                {
                    if (!gameDataManager.Perks.TryGetItem(perkCode, out PerkModel _))
                    {
                        UnityConsole.LogError(
                            $"{typeof(CampaignSaveModelv5)}: {CampaignCode} campaign has corruption perk that missing in GameDataManager: {perkCode}");
                        valid = false;
                    }
                }
            }

            // Uses the same perk table as the corruption perks, so a code missing from it is
            // logged once for each place it occurs in either list.
            foreach (var perkCode in NextOneMissionPerks)
            {
                if (!gameDataManager.Perks.TryGetItem(perkCode, out PerkModel _))
                {
                    UnityConsole.LogError(
                        $"{typeof(CampaignSaveModelv5)}: {CampaignCode} campaign has next one mission perk that missing in GameDataManager: {perkCode}");
                    valid = false;
                }

            }


            // Only a saved post question with a non-null code is looked up; otherwise this step
            // passes.
            if (PostQuestionSaveModel?.Code != null &&
                !gameDataManager.Questions.TryGetItem(PostQuestionSaveModel.Code, out QuestionModel _))
            {
                UnityConsole.LogError(
                    $"{typeof(CampaignSaveModelv5)}: {CampaignCode} campaign has post question save model that missing in GameDataManager: {PostQuestionSaveModel.Code}");
                valid = false;
            }
            
            return valid;
        }
    }
}
