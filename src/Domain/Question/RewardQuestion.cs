/*
 * A reward question that offers cards without excluding any used card codes, and restores its
 * answers from the saved card codes.
 */
using Orx.Core.Domain.Answers;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain.Question
{
    public sealed class RewardQuestion : BaseRewardQuestion
    {
        /// <summary>
        /// Passing null for usedCardCodes gives RewardHelper no exclusion list, unlike
        /// AdvisorQuestion, which excludes adviser cards already owned.
        /// </summary>
        public RewardQuestion(QuestionModel model, ICampaignService campaignService, IGameDataManager gameDataManager, bool isPassed = false) :
            base(model, campaignService, gameDataManager, null, isPassed)
        {
        }

        public RewardQuestion(QuestionSaveModel saveModel, ICampaignService campaignService, IGameDataManager gameDataManager) :
            base(saveModel, campaignService, gameDataManager)
        {
        }
    }
}
