/*
 * Builds the answers of reward-style questions as one AddCardAnswer per offered card. A new
 * question reads a reward code from the model settings and asks RewardHelper which cards to offer.
 * A restored question rebuilds the same answers from the card codes stored in its save model, so
 * the offer does not change across loads.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Answers;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain.Question
{
    public abstract class BaseRewardQuestion : BaseQuestion
    {
        protected BaseRewardQuestion(QuestionModel model, ICampaignService campaignService, IGameDataManager gameDataManager,
            List<string> usedCardCodes = null, bool isPassed = false) :
            base(model, CreateAnswers(model, campaignService, gameDataManager, usedCardCodes), campaignService,
                isPassed)
        {
        }

        /// <summary>
        /// The question model is looked up again by the saved code, and IsPassed comes from the
        /// save rather than from a default.
        /// </summary>
        protected BaseRewardQuestion(QuestionSaveModel saveModel, ICampaignService campaignService,
            IGameDataManager gameDataManager) : base(gameDataManager.Questions.GetItem(saveModel.Code),
            LoadAnswers(saveModel, campaignService, gameDataManager), campaignService, saveModel.IsPassed)
        {
        }

        private static IAnswer[] CreateAnswers(QuestionModel model, ICampaignService campaignService,
            IGameDataManager gameDataManager, List<string> usedCardCodes)
        {
            var rewardCode = model.Settings["RewardCode"];
            var reward = gameDataManager.Rewards.GetItem(rewardCode);
            // No mission data manager is passed, so the selection works from campaign and game
            // data only. usedCardCodes may be null, as RewardQuestion passes it.
            var cardsToSelect = RewardHelper.GetCardsToSelect(reward, missionDataManager: null, campaignService: campaignService,
                gameDataManager: gameDataManager, usedCardCodes: usedCardCodes);

            // There is one answer per offered card, in the order returned; if no cards are
            // offered, the question has no answers.
            var answers = new IAnswer[cardsToSelect.Length];

            for (int i = 0; i < cardsToSelect.Length; i++) answers[i] = new AddCardAnswer(cardsToSelect[i].CardCode, campaignService, gameDataManager);

            return answers;
        }

        private static IAnswer[] LoadAnswers(QuestionSaveModel saveModel, ICampaignService campaignService, IGameDataManager gameDataManager)
        {
            // A save without answers is rejected outright rather than generating a fresh card
            // offer.
            if (saveModel.Answers == null) throw new Exception("QuestionSaveModel - Answers is null!");

            var answers = new IAnswer[saveModel.Answers.Length];
            
            for (int i = 0; i < saveModel.Answers.Length; i++) answers[i] = new AddCardAnswer(saveModel.Answers[i].CardCode, campaignService, gameDataManager);

            return answers;
        }
    }
}
