/*
 * Answer that offers one card. Its title is the card's translated title, looked up through game
 * data, and it has no description. Choosing it runs a single AddCardAnswerAction built without a
 * description translation, and the card code also serves as the hover code.
 */
namespace Orx.Core.Domain.Answers
{
    using AnswerActions;
    using GameData;
    using Interfaces;
    using LocalizationData;
    using Services;

    public class AddCardAnswer : IAnswer
    {
        public string Title { get; }
        public string Description => null;
        public IAnswerAction[] Actions { get; }
        public string HoverCardCode { get; }
        public string CardCode { get; }

        public AddCardAnswer(string cardCode, ICampaignService campaignService, IGameDataManager gameDataManager)
        {
            CardCode = cardCode;
            Actions = new IAnswerAction[] {new AddCardAnswerAction(cardCode, campaignService)};
            Title = LocalizationDataManager.Translate(gameDataManager.Cards.GetItem(cardCode).TitleTranslation);
            HoverCardCode = cardCode;
        }
    }
}
