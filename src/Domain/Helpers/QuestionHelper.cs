/*
 * Picks at most one question to show on the campaign map before or after a mission. Candidate
 * codes come from the campaign, act and stage models, and already passed codes are dropped. Each
 * candidate must pass its requirements and answer checks, and the winner is chosen uniformly at
 * random through RandomHelper.TrueRnd and built by QuestionFactory. Before a mission the order is
 * fixed: the current stage's guaranteed questions come first, then the act's guaranteed questions
 * if enough are still pending to be forced, and otherwise a random pick from the general
 * pre-mission pool. All checks read the live campaign through ICampaignService, so the result
 * depends on its current state.
 */
using System.Collections.Generic;
using System.Linq;

using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Question;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;

namespace Orx.Core.Domain.Helpers
{
    public static class QuestionHelper
    {
        /// <summary>
        /// The card count passed to RewardHelper.RewardIsSuitable for Reward-type questions.
        /// Rewards granted by answers of Default questions are checked with 1 instead.
        /// </summary>
        private const int AvailableCountCardForRewardQuestion = 2;

        /// <returns> active question before mission on campaign map</returns>
        public static IQuestion TryGetPreQuestion(List<CampaignCard> cards, List<string> artifacts, HashSet<string> passedQuestionCodes, bool isFirstRun, string campaignCode, int activeActCode, bool hasFinishedNodes, int stagesTillNextAct, IGameDataManager gameDataManager, ICampaignService campaignService)
        {
            IQuestion question;
            var campaignModel = gameDataManager.Campaigns[campaignCode];
            // A suitable guaranteed question for the current stage wins outright. In that case
            // passed codes and stagesTillNextAct are not consulted at all.
            var hasStageQuestion =  CurrentStageHaveGuaranteedPreMissionQuestions(campaignService, campaignModel.Acts[activeActCode], gameDataManager, isFirstRun, cards, artifacts, out var stageQuestion);
            if (hasStageQuestion)
            {
                question = stageQuestion;
            }
            else
            {
                string[] guaranteedPreMissionQuestions;
                // When this returns false, the out array is either null or holds the act's
                // suitable guaranteed codes that were too few to force. In the second case they
                // are merged into the normal pool below, so they can still come up by chance.
                if (NeedToForceActiveGuaranteedQuestions(passedQuestionCodes, hasFinishedNodes, activeActCode, isFirstRun, stagesTillNextAct, cards, artifacts, campaignModel, gameDataManager, campaignService, out guaranteedPreMissionQuestions))
                {
                    // Next has an exclusive upper bound, so every index can be drawn. With one
                    // code, no random number is used.
                    var guaranteedQuestionCode = guaranteedPreMissionQuestions.Length > 1
                        ? guaranteedPreMissionQuestions.ElementAt(RandomHelper.TrueRnd.Next(0, guaranteedPreMissionQuestions.Length))
                        : guaranteedPreMissionQuestions[0];
                    var questionModel = gameDataManager.Questions.GetItem(guaranteedQuestionCode);
                    question = QuestionFactory.GetQuestion(questionModel, campaignService, gameDataManager);
                }
                else
                {
                    var questionCodes = GetPreQuestionCodes(campaignModel, activeActCode, hasFinishedNodes);
                    questionCodes.UnionIfNotNull(guaranteedPreMissionQuestions);
                    question = GetActiveQuestion(questionCodes.ToArray(), cards, artifacts, passedQuestionCodes,  isFirstRun, gameDataManager, campaignService);
                }
            }

            return question;
        }

        ///  <returns> active question after mission on campaign map</returns>
        public static IQuestion TryGetPostQuestion(List<CampaignCard> cards, List<string> artifacts, HashSet<string> passedQuestionCodes, bool isFirstRun, string campaignCode, int activeActCode, ActNode passedNode, IGameDataManager gameDataManager, ICampaignService campaignService)
        {
            // Returns null when the post-mission pools are empty, because GetPostQuestionCodes
            // returns null then and GetActiveQuestion checks for it.
            var questionCodes = GetPostQuestionCodes(gameDataManager, campaignCode, activeActCode, passedNode);
            return GetActiveQuestion(questionCodes, cards, artifacts, passedQuestionCodes, isFirstRun, gameDataManager, campaignService);
        }

        /// <summary>
        /// Returns null when there are no codes, when every code was already passed, or when none
        /// is suitable. Otherwise it picks one eligible question with equal chance. A null
        /// passedQuestionCodes means nothing is excluded.
        /// </summary>
        private static IQuestion GetActiveQuestion(string[] questions, List<CampaignCard> cards, List<string> artifacts, HashSet<string> passedQuestionCodes, bool isFirstRun, IGameDataManager gameDataManager, ICampaignService campaignService)
        {
            if (questions == null) return null;

            // Except also drops duplicate codes, so a code listed twice does not get double
            // weight.
            var notAnsweredQuestions = passedQuestionCodes != null ? questions.Except(passedQuestionCodes).ToArray() : questions;
            if (!notAnsweredQuestions.Any())
            {
                return null;
            }

            var questionModelsEligibleForActivation = new List<QuestionModel>();
            foreach (var questionCode in notAnsweredQuestions)
            {
                var questionModel = gameDataManager.Questions.GetItem(questionCode);

                if (!QuestionIsSuitable(questionModel, isFirstRun, cards, artifacts, gameDataManager, campaignService))
                {
                    continue;
                }

                questionModelsEligibleForActivation.Add(questionModel);
            }

            if (!questionModelsEligibleForActivation.Any()) return null;

            var selectedQuestionModel = questionModelsEligibleForActivation.Count > 1
                ? questionModelsEligibleForActivation.ElementAt(RandomHelper.TrueRnd.Next(0, questionModelsEligibleForActivation.Count))
                : questionModelsEligibleForActivation.First();
            var question = QuestionFactory.GetQuestion(selectedQuestionModel, campaignService, gameDataManager);

            return question;
        }

        private static bool RequirementFulfilled(RequirementModel requirement, List<CampaignCard> cards, List<string> artifacts, bool isFirstRun, IGameDataManager gameDataManager, ICampaignService campaignService)
        {
            switch (requirement.Type)
            {
                case RequirementType.Undefined:
                {
                    return true;
                }

                // A non-artifact card counts as present when any campaign card lists its code in
                // UpgradeList. An artifact card is checked by its ArtifactCode against the
                // artifact list instead.
                case RequirementType.CardExists:
                {
                    var cardRequirement = requirement.Settings["CardCode"];
                    var cardModelRequirement = gameDataManager.Cards.GetItem(cardRequirement);
                    if (cardModelRequirement.CardType != CardType.Artifact)
                    {
                        return cards.Any(x => x.CardData.UpgradeList?.Contains(cardRequirement) == true);
                    }
                    else
                    {
                        return artifacts.Contains(cardModelRequirement.ArtifactCode);
                    }
                }

                case RequirementType.NotFirstFactionRun:
                {
                    return !isFirstRun;
                }
                case RequirementType.IsHalloween:
                {
                    return campaignService.Campaign.CampaignMode == CampaignMode.Halloween;
                }
                case RequirementType.IsNewYear:
                {
                    return campaignService.Campaign.CampaignMode == CampaignMode.NewYear;
                }
                default:
                    // New requirement types must get a case here, because any unhandled type
                    // throws instead of failing the check.
                    throw new System.NotSupportedException($"Unknown RequirementType ({requirement.Type}). Check QuestionHelper!");
            }
        }

        /// <summary>
        /// Forces a guaranteed question only once a node has been finished and the suitable,
        /// unpassed guaranteed questions are at least as many as the stages left in the act. For
        /// example, 2 pending with 2 stages left forces one, but 2 pending with 3 stages left does
        /// not. This makes sure guaranteed questions get shown before the act ends.
        /// </summary>
        private static bool NeedToForceActiveGuaranteedQuestions(HashSet<string> passedQuestionCodes, bool hasFinishedNodes, int activeActCode, bool isFirstRun, int stagesTillNextAct, List<CampaignCard> cards, List<string> artifacts, CampaignModel campaignModel, IGameDataManager gameDataManager, ICampaignService campaignService, out string[] activeGuaranteedQuestionCodes)
        {
            activeGuaranteedQuestionCodes = null;

            if (!hasFinishedNodes)
            {
                return false;
            }

            var guaranteedQuestions = campaignModel.Acts[activeActCode].GuaranteedPreMissionQuestions;
            if (guaranteedQuestions == null)
            {
                return false;
            }

            var notResolvedQuestions = new HashSet<string>(guaranteedQuestions);
            // HashSet.ExceptWith throws on null, so passedQuestionCodes must be non-null whenever
            // this point is reached.
            notResolvedQuestions.ExceptWith(passedQuestionCodes);

            if (notResolvedQuestions.Count <= 0)
            {
                return false;
            }

            var activeQuestionCodes = new HashSet<string>();
            foreach (var notResolvedQuestionCode in notResolvedQuestions)
            {
                var questionModel = gameDataManager.Questions.GetItem(notResolvedQuestionCode);
                if (!QuestionIsSuitable(questionModel, isFirstRun, cards, artifacts, gameDataManager, campaignService))
                {
                    continue;
                }

                activeQuestionCodes.Add(notResolvedQuestionCode);
            }

            activeGuaranteedQuestionCodes = activeQuestionCodes.ToArray();

            return activeGuaranteedQuestionCodes.Length >= stagesTillNextAct;
        }

        private static bool QuestionIsSuitable(QuestionModel questionModel, bool isFirstRun, List<CampaignCard> cards, List<string> artifacts, IGameDataManager gameDataManager, ICampaignService campaignService)
        {
            // Answer checks use the campaign's active act from the service, not the act code the
            // callers pass in.
            return QuestionRequirementsFulfilled(questionModel, isFirstRun, cards, artifacts, gameDataManager, campaignService)
                && QuestionAnswersValidated(questionModel, gameDataManager, campaignService, campaignService.Campaign.ActiveAct.ActCode);
        }

        /// <summary>
        /// A Reward question is valid when its single reward fits with the card count of 2. A
        /// Default question is invalid as soon as any AddReward action names an unsuitable reward,
        /// or any SetWeatherToNextMission action names a weather restricted in actCode. Other
        /// question types always pass.
        /// </summary>
        private static bool QuestionAnswersValidated(QuestionModel questionModel, IGameDataManager gameDataManager, ICampaignService campaignService, int actCode)
        {
            var campaignCards = campaignService.Campaign.AvailableCampaignCards.Select(x => gameDataManager.Cards.GetItem(x)).ToArray();
            var addedRewards = new HashSet<string>();

            switch (questionModel.QuestionType)
            {
                case QuestionType.Reward:
                {
                    var rewardModel = gameDataManager.Rewards.GetItem(questionModel.Settings["RewardCode"]);
                    return RewardHelper.RewardIsSuitable(rewardModel, campaignCards, campaignService, AvailableCountCardForRewardQuestion);
                }
                case QuestionType.Default:
                {
                    foreach (var answerModel in questionModel.Answers)
                    {
                        foreach (var answerAction in answerModel.Actions)
                        {
                            if (answerAction.Type == AnswerActionType.AddReward)
                            {
                                var rewardCode = answerAction.Settings["RewardCode"];
                                // Each reward code is checked only once per question. A code that
                                // failed has already returned false, so only suitable codes are
                                // recorded here.
                                if (addedRewards.Contains(rewardCode))
                                {
                                    continue;
                                }

                                var rewardModel = gameDataManager.Rewards.GetItem(rewardCode);
                                if (RewardHelper.RewardIsSuitable(rewardModel, campaignCards, campaignService, 1))
                                {
                                    addedRewards.Add(rewardCode);
                                    continue;
                                }

                                return false;
                            }
                            else if (answerAction.Type == AnswerActionType.SetWeatherToNextMission)
                            {
                                var weatherCode = answerAction.Settings["WeatherCode"];
                                var weatherModel = gameDataManager.Weathers.GetItem(weatherCode);
                                if (weatherModel.RestrictedActs != null && weatherModel.RestrictedActs.Contains(actCode))
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    break;
                }
                default:
                    break;
            }

            return true;
        }

        private static bool QuestionRequirementsFulfilled(QuestionModel questionModel, bool isFirstRun, List<CampaignCard> cards, List<string> artifacts, IGameDataManager gameDataManager, ICampaignService campaignService)
        {
            // No requirements, or an empty list, means the question is always allowed. All stops
            // at the first failed requirement.
            var fulFilled = questionModel.Requirements == null || questionModel.Requirements.All(x => RequirementFulfilled(x, cards, artifacts, isFirstRun, gameDataManager, campaignService));
            return fulFilled;
        }

        /// <summary>
        /// Before any node is finished, only the pre-campaign questions are offered. After that,
        /// the campaign-wide and act pre-mission questions are used instead, with duplicates merged
        /// by the set.
        /// </summary>
        private static HashSet<string> GetPreQuestionCodes(CampaignModel campaignModel, int activeActCode, bool campaignHasFinishedNodes)
        {
            var questions = new HashSet<string>();

            if (campaignHasFinishedNodes)
            {
                questions.UnionIfNotNull(campaignModel.PreMissionQuestions);

                var actQuestions = campaignModel.Acts[activeActCode].PreMissionQuestions;
                questions.UnionIfNotNull(actQuestions);
            }
            else
            {
                questions.UnionIfNotNull(campaignModel.PreCampaignQuestions);
            }

            return questions;
        }

        private static string[] GetPostQuestionCodes(IGameDataManager gameDataManager, string campaignCode, int activeActCode, ActNode passedNode)
        {
            var questions = new HashSet<string>();

            var campaignModel = gameDataManager.Campaigns[campaignCode];

            // Boss missions and common missions draw from separate campaign-wide pools. Both are
            // extended by the act's own post-mission list.
            var missionQuestions = passedNode.Mission.HasBoss
                ? campaignModel.PostBossMissionQuestions
                : campaignModel.PostCommonMissionQuestions;
            questions.UnionIfNotNull(missionQuestions);

            var actQuestions = campaignModel.Acts[activeActCode].PostMissionQuestions;
            questions.UnionIfNotNull(actQuestions);

            if (!questions.Any())
            {
                return null;
            }

            return questions.ToArray();
        }

        private static bool CurrentStageHaveGuaranteedPreMissionQuestions(ICampaignService campaignService, CampaignActModel activeActModel, IGameDataManager gameDataManager, bool isFirstRun, List<CampaignCard> cards, List<string> artifacts, out IQuestion question)
        {
            var campaign = campaignService.Campaign;
            // Without an active node, the stage is taken from the first node, in flattened act
            // order, that the campaign can activate. First throws if there is none.
            var currentNode = campaign.ActiveNode ?? campaign.ActiveAct.Nodes.SelectMany(x => x).First(campaign.CanActivateNode);
            var guaranteedPreMissionQuestions = activeActModel.Stages[currentNode.StageIndex].GuaranteedPreMissionQuestions;
            if (guaranteedPreMissionQuestions == null)
            {
                question = null;
                return false;
            }

            // The set collapses repeated codes that resolve to the same model, so a code listed
            // twice in a stage gets no extra weight.
            var suitableQuestions = new HashSet<QuestionModel>();
            foreach (var questionCode in guaranteedPreMissionQuestions)
            {
                var questionModel = gameDataManager.Questions.GetItem(questionCode);
                if (!QuestionIsSuitable(questionModel, isFirstRun, cards, artifacts, gameDataManager, campaignService))
                {
                    continue;
                }

                suitableQuestions.Add(questionModel);
            }

            if (suitableQuestions.Count > 0)
            {
                var selectedQuestion = suitableQuestions.ElementAt(RandomHelper.TrueRnd.Next(0, suitableQuestions.Count));
                question = QuestionFactory.GetQuestion(selectedQuestion, campaignService, gameDataManager);
            }
            else
            {
                question = null;
            }

            return question != null;
        }
    }
}
