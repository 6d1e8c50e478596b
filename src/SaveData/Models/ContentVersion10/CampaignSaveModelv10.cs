/*
 * Version 10 save shape of a whole campaign, with acts stored as ActSaveModelv6 and an added
 * SubFractionCode, plus a check against loaded game data. ValidateData looks up the campaign code,
 * each available card, each reward (through RewardSaveModel.ValidateData), each next-mission perk
 * and the post question code in the IGameDataManager tables. A failed lookup is logged and clears
 * the result, but checking goes on, so one call reports every missing code instead of stopping at
 * the first. Unlike the version 5 and 6 models, this check does not look at CorruptionPerks.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models.ContentVersion6;
using Orx.Core.Utils;

namespace Orx.Core.SaveData.Models.ContentVersion10
{
    [Serializable]
    public class CampaignSaveModelv10 : ISaveModel
    {
        public string CampaignCode { get; set; }
        public string FractionCode { get; set; }
        public string SubFractionCode { get; set; }
        public int Seed { get; set; }
        public string[] Artifacts { get; set; }
        public string[] Ascensions { get; set; }
        [Obsolete("This game mechanic is no longer in use, need to keep this field so as not to alter campaign save model")]
        public List<string> EncounteredOrxCommanderCodes { get; set; }
        public CardSaveModel[] Cards { get; set; }
        public List<string> AvailableCampaignCards { get; set; }
        public HashSet<Guid> SavedRewardIds { get; set; }
        public List<string> RewardUsedCardCodes { get; set; }
        public List<string> RewardSelectedCardCodes { get; set; }
        public int CorruptionValue { get; set; }
        public int CrownsCount { get; set; }
        public ActSaveModelv6[] Acts { get; set; }
        public RewardSaveModel[] Rewards { get; set; }
        [Obsolete]
        public Dictionary<int, string[]> CorruptionPerks { get; set; }
        public int EarnedExperience { get; set; }
        public CampaignStatisticSaveModel Statistic { get; set; }
        public HashSet<string> PassedQuestionCodes { get; set; }
        public int? LastTryNodeActivateId { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
        public List<string> NextOneMissionPerks { get; set; }
        public string NextOneMissionWeather { get; set; }
        public HashSet<string> EncounteredNewArtifactCards { get; set; }
        public HashSet<string> EncounteredNewAdviserCards { get; set; }
        public HashSet<string> EncounteredNewOrxCards { get; set; }
        [Obsolete]
        public bool CampaignStartNotifyAppeared { get; set; }
        public CampaignMode CampaignMode { get; set; }

        /// <summary>
        /// Returns true only when every lookup succeeds. AvailableCampaignCards and
        /// NextOneMissionPerks are enumerated without a null guard, so they must be set, while
        /// Rewards and PostQuestionSaveModel may be null.
        /// </summary>
        public bool ValidateData(IGameDataManager gameDataManager)
        {
            var valid = true;
            if (!gameDataManager.Campaigns.TryGetValue(CampaignCode, out CampaignModel _))
            {
                UnityConsole.LogError(
                    $"{typeof(CampaignSaveModelv10)}: {CampaignCode} campaign code is missing in GameDataManager: {CampaignCode}");
                valid = false;
            }

            // An empty list passes. Each missing code is logged separately, so two unknown cards
            // give two errors.
            foreach (var cardCode in AvailableCampaignCards)
            {
                if (!gameDataManager.Cards.TryGetItem(cardCode, out CardModel _))
                {
                    UnityConsole.LogError(
                        $"{typeof(CampaignSaveModelv10)}: {CampaignCode} campaign has card code that missing in GameDataManager: {cardCode}");
                    valid = false;
                }

            }

            // If Rewards is null, the reward checks are skipped; each reward logs its own errors.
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

            foreach (var perkCode in NextOneMissionPerks)
            {
                if (!gameDataManager.Perks.TryGetItem(perkCode, out PerkModel _))
                {
                    UnityConsole.LogError(
                        $"{typeof(CampaignSaveModelv10)}: {CampaignCode} campaign has next one mission perk that missing in GameDataManager: {perkCode}");
                    valid = false;
                }

            }


            // Checked only when a post question with a non-null code is saved; a null model or a
            // null code counts as valid.
            if (PostQuestionSaveModel?.Code != null &&
                !gameDataManager.Questions.TryGetItem(PostQuestionSaveModel.Code, out QuestionModel _))
            {
                UnityConsole.LogError(
                    $"{typeof(CampaignSaveModelv10)}: {CampaignCode} campaign has post question save model that missing in GameDataManager: {PostQuestionSaveModel.Code}");
                valid = false;
            }
            
            return valid;
        }
    }
}
