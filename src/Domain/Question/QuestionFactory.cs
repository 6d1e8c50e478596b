/*
 * Chooses the concrete question class from the question type, both for new questions and for
 * questions restored from a save. Default maps to DefaultQuestion, Reward to RewardQuestion and
 * Advisor to AdvisorQuestion. Any other type throws ArgumentOutOfRangeException before anything is
 * built.
 */
using System;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain.Question
{
    public static class QuestionFactory
    {
        public static IQuestion GetQuestion(QuestionModel model, ICampaignService campaignService, IGameDataManager gameDataManager)
        {
            switch (model.QuestionType)
            {
                case QuestionType.Default:
                    return new DefaultQuestion(model, campaignService, gameDataManager);
                case QuestionType.Reward:
                    return new RewardQuestion(model, campaignService, gameDataManager);
                case QuestionType.Advisor:
                    return new AdvisorQuestion(model, campaignService, gameDataManager);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The type comes from the supplied question model, not from the save. The chosen class
        /// then looks a model up again by saveModel.Code, so both arguments should describe the
        /// same question.
        /// </summary>
        public static IQuestion GetQuestion(QuestionSaveModel saveModel, QuestionModel questionModel,
            ICampaignService campaignService, IGameDataManager gameDataManager)
        {
            switch (questionModel.QuestionType)
            {
                case QuestionType.Default:
                    return new DefaultQuestion(saveModel, campaignService, gameDataManager);
                case QuestionType.Reward:
                    return new RewardQuestion(saveModel, campaignService, gameDataManager);
                case QuestionType.Advisor:
                    return new AdvisorQuestion(saveModel, campaignService, gameDataManager);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
