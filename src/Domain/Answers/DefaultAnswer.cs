/*
 * Builds a displayable answer from an answer model. Each action model becomes an IAnswerAction
 * through AnswerActionFactory, and the translated title and description are filled with per-action
 * format arguments. An optional save model supplies a previously chosen card code, which both pins
 * random card actions and overrides the answer's CardCode.
 */
namespace Orx.Core.Domain.Answers
{
    using System.Collections.Generic;
    using System.Linq;
    using AnswerActions;
    using Enums;
    using GameData;
    using GameData.Models;
    using Interfaces;
    using LocalizationData;
    using SaveData.Models;
    using Services;

    public class DefaultAnswer : IAnswer
    {
        public string Title { get; }
        public string Description { get; }
        public IAnswerAction[] Actions { get; }
        public string HoverCardCode { get; }
        public string CardCode { get; }

        public DefaultAnswer(AnswerModel model, ICampaignService campaignService, IGameDataManager gameDataManager, AnswerSaveModel answerSaveModel = null)
        {
            var actionsCount = model.Actions.Count;

            Actions = new IAnswerAction[actionsCount];

            for (var i = 0; i < actionsCount; i++)
            {
                var actionModel = model.Actions.ElementAt(i);
                // The same saved card code goes to every action, so each random card action in
                // this answer reuses it.
                Actions[i] = AnswerActionFactory.GetAction(actionModel, campaignService, gameDataManager, answerSaveModel?.CardCode);
            }

            var titleTranstaion = LocalizationDataManager.Translate(model.Title);
            // Placeholder {i} in the translation takes the argument for action i, e.g. a title
            // "Gain {0}" whose first action is AddSpecificCard shows that card's title.
            Title = string.Format(titleTranstaion, StringFormatParameters(model.Actions));

            // Without a description translation, Description stays null.
            if (!string.IsNullOrEmpty(model.DescriptionTranslation))
            {
                Description = string.Format(LocalizationDataManager.Translate(model.DescriptionTranslation), StringFormatParameters(model.Actions));
            }

            HoverCardCode = GetHoverCode(model);
            // A saved card code wins; otherwise the first AddCardAnswerAction supplies the code,
            // which covers both specific and random card actions.
            CardCode = answerSaveModel?.CardCode ?? GetCardCode(Actions);
        }

        private string GetCardCode(IAnswerAction[] answerActions)
        {
            foreach (var action in answerActions)
            {
                if (action is AddCardAnswerAction addCardAnswerAction)
                {
                    return addCardAnswerAction.CardCode;
                }
            }

            return null;
        }

        /// <summary>
        /// Only AddSpecificCard actions give a hover card, read straight from settings; random card
        /// picks do not.
        /// </summary>
        private string GetHoverCode(AnswerModel model)
        {
            foreach (var actionModel in model.Actions)
            {
                var answerActionType = actionModel.Type;
                if (answerActionType == AnswerActionType.AddSpecificCard)
                {
                    return actionModel.Settings["CardCode"];
                }
            }

            return null;
        }

        /// <summary>
        /// Produces one argument per action: the card title for AddSpecificCard, the raw
        /// CorruptionAmount text for AddCorruption, and null for every other type. Card titles come
        /// from GameDataManager.Instance, not from the instance passed to the constructor.
        /// </summary>
        private static object[] StringFormatParameters(List<AnswerActionModel> answerActions)
        {
            var actionsCount = answerActions.Count;
            var objects = new object[actionsCount];

            for (var i = 0; i < actionsCount; ++i)
            {
                var answerActionType = answerActions[i].Type;

                if (answerActionType == AnswerActionType.AddSpecificCard)
                {
                    var cardCode = answerActions[i].Settings["CardCode"];
                    var card = GameDataManager.Instance.Cards.GetItem(cardCode);
                    objects[i] = LocalizationDataManager.Translate(card.TitleTranslation);
                }
                else if (answerActionType == AnswerActionType.AddCorruption)
                {
                    objects[i] = answerActions[i].Settings["CorruptionAmount"];
                }
            }

            return objects;
        }
    }
}
