/*
 * Holds the shared state of a campaign question: text keys, image and type read from the question
 * model, the answer array supplied by a subclass, and a passed flag. Finishing a question runs the
 * chosen answer's actions and then reports the question's code to the campaign service.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Question
{
    public abstract class BaseQuestion : IQuestion
    {
        private readonly ICampaignService _campaignService;
        private readonly QuestionModel _model;

        public string Code => _model.Code;
        public string TitleKey => _model.TitleTranslationKey;
        public string DescriptionKey => _model.DescriptionTranslationKey;
        public string Image => _model.Image;
        public QuestionType Type => _model.QuestionType;
        public IAnswer[] Answers { get; }
        public bool IsPassed { get; private set; }

        protected BaseQuestion(QuestionModel model, IAnswer[] answers, ICampaignService campaignService, bool isPassed)
        {
            _model = model;
            _campaignService = campaignService;
            Answers = answers;
            IsPassed = isPassed;
        }

        /// <summary>
        /// answerIndex must lie within Answers. An out-of-range index throws before any action
        /// runs, so the question is not marked passed. The actions run in listed order before
        /// IsPassed is set and the campaign is told.
        /// </summary>
        public void FinishQuestion(int answerIndex)
        {
            foreach (var action in Answers[answerIndex].Actions) action.StartAction();

            IsPassed = true;
            _campaignService.QuestionPassed(_model.Code);
        }
    }
}
