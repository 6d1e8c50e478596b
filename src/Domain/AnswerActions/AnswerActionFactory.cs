/*
 * Turns an answer action model into a runnable IAnswerAction by switching on its type and reading
 * the settings each type needs. For random card choices, a saved card code replaces the fresh
 * roll. The campaign service and game data pass through to the actions, which touch the service
 * only in StartAction. Unknown types throw NotSupportedException.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using System;
    using Common.Extensions;
    using Core.Helpers;
    using Enums;
    using GameData;
    using GameData.Models;
    using Helpers;
    using Interfaces;
    using Services;

    public static class AnswerActionFactory
    {
        public static IAnswerAction GetAction(AnswerActionModel model, ICampaignService campaignService, IGameDataManager gameDataManager, string savedCardCode)
        {
            IAnswerAction answerAction;
            switch (model.Type)
            {
                case AnswerActionType.DoNothing:
                    answerAction = new DoNothingAnswerAction();
                    break;
                case AnswerActionType.AddSpecificCard:
                    var cardCode = model.Settings["CardCode"];
                    answerAction = new AddCardAnswerAction(cardCode, campaignService, model.AnswerActionDescriptionTranslation);
                    break;
                case AnswerActionType.AddRandomCard:
                    // A non-empty saved code wins over a new random pick, so the card stays the
                    // same each time the answer is rebuilt.
                    if (!string.IsNullOrEmpty(savedCardCode))
                    {
                        answerAction = new AddCardAnswerAction(savedCardCode, campaignService, model.AnswerActionDescriptionTranslation);
                    }
                    else
                    {
                        var cardCodes = model.Settings["CardCodes"];
                        // CardCodes holds a list in settings-string form, and one entry is drawn
                        // uniformly with RandomHelper.TrueRnd.
                        var cardCodesArray = cardCodes.SettingsStringToCodes();
                        var cardCodeToAdd = cardCodesArray[RandomHelper.TrueRnd.Next(cardCodesArray.Length)];
                        answerAction = new AddCardAnswerAction(cardCodeToAdd, campaignService, model.AnswerActionDescriptionTranslation);
                    }

                    break;
                case AnswerActionType.AddRandomCardFromReward:
                    if (!string.IsNullOrEmpty(savedCardCode))
                    {
                        answerAction = new AddCardAnswerAction(savedCardCode, campaignService, model.AnswerActionDescriptionTranslation);
                    }
                    else
                    {
                        var rewardCode = model.Settings["RewardCode"];
                        var rewardModel = gameDataManager.Rewards.GetItem(rewardCode);
                        // Only the first candidate card returned is used, and a reward with no
                        // candidates becomes a DoNothingAnswerAction.
                        var cardsToSelect = RewardHelper.GetCardsToSelect(rewardModel, null, campaignService, gameDataManager);

                        if (cardsToSelect.Length > 0)
                        {
                            var cardCodeToAdd = cardsToSelect[0].CardCode;
                            answerAction = new AddCardAnswerAction(cardCodeToAdd, campaignService, model.AnswerActionDescriptionTranslation);
                        }
                        else
                        {
                            answerAction = new DoNothingAnswerAction();
                        }
                    }

                    break;
                case AnswerActionType.RemoveCard:
                    // RemoveCardAnswerAction reads its CardCode setting itself, when it is
                    // started.
                    answerAction = new RemoveCardAnswerAction(model, campaignService);
                    break;
                case AnswerActionType.AddCorruption:
                    answerAction = new AddCorruptionAnswerAction(model, campaignService);
                    break;
                case AnswerActionType.AddReward:
                    var rewardCodeToAdd = model.Settings["RewardCode"];
                    answerAction = new AddRewardAnswerAction(model, rewardCodeToAdd, campaignService);
                    break;
                case AnswerActionType.AddPerkToNextMission:
                    var perkCode = model.Settings["PerkCode"];
                    answerAction = new AddPerkToNextMissionAnswerAction(model, perkCode, campaignService);
                    break;
                case AnswerActionType.AddCrown:
                    // Returns directly instead of breaking, which gives the same result as
                    // assigning and reaching the final return.
                    return new AddCrownAnswerAction(model, campaignService);
                case AnswerActionType.SetWeatherToNextMission:
                    var weatherCode = model.Settings["WeatherCode"];
                    answerAction = new SetWeatherToNextMissionAnswerAction(model, weatherCode, campaignService);
                    break;
                default:
                    // Any type without a case, including new enum members, fails here.
                    throw new NotSupportedException($"Action type {model.Type} not found!");
            }

            return answerAction;
        }
    }
}
