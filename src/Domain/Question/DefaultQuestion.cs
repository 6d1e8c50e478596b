/*
 * Builds a question whose answers are defined directly in the question model, with one
 * DefaultAnswer per model answer. A new question builds them from the model alone. A restored
 * question looks the model up by the saved code and pairs each model answer with its saved answer
 * state when the answer counts agree.
 */
using System.Linq;
using Orx.Core.Domain.Answers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain.Question
{
    public sealed class DefaultQuestion : BaseQuestion
    {
        public DefaultQuestion(QuestionSaveModel saveModel, ICampaignService campaignService, IGameDataManager gameDataManager) :
            base(gameDataManager.Questions.GetItem(saveModel.Code), LoadAnswers(saveModel, campaignService, gameDataManager),
                campaignService, saveModel.IsPassed)
        {
        }

        public DefaultQuestion(QuestionModel model, ICampaignService campaignService, IGameDataManager gameDataManager, bool isPassed = false) :
            base(model, CreateAnswers(model, campaignService, gameDataManager), campaignService, isPassed)
        {
        }

        private static IAnswer[] LoadAnswers(QuestionSaveModel saveModel, ICampaignService campaignService,
            IGameDataManager gameDataManager)
        {
            var model = gameDataManager.Questions.GetItem(saveModel.Code);
            return CreateAnswers(model, campaignService, gameDataManager, saveModel);
        }

        private static IAnswer[] CreateAnswers(QuestionModel model, ICampaignService campaignService,
            IGameDataManager gameDataManager, QuestionSaveModel questionSaveModel = null)
        {
            var answersCount = model.Answers.Count;
            var answers = new IAnswer[answersCount];
            // Saved answers are used only when present and their count equals the model's. For
            // example, 3 saved answers against 4 defined ones means all four start without saved
            // state rather than being paired by a shifted index.
            var useSavedAnswers = questionSaveModel?.Answers != null && questionSaveModel.Answers.Length == answersCount;

            for (var i = 0; i < answersCount; i++)
            {
                var saveModel = useSavedAnswers ? questionSaveModel.Answers[i] : null;
                // ElementAt takes the model answers by position, so the order in the model decides
                // which saved state each answer receives.
                answers[i] = new DefaultAnswer(model.Answers.ElementAt(i), campaignService, gameDataManager, saveModel);
            }

            return answers;
        }
    }
}
