/*
 * Answer action that adds a fixed card code to the campaign through ICampaignService when started;
 * the description translation is optional and stays null when omitted.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using Interfaces;
    using Services;

    public class AddCardAnswerAction : IAnswerAction
    {
        /// <summary>
        /// Key under which answer action settings carry the card code.
        /// </summary>
        public const string CardCodeSettingsKey = "CardCode";
        public string AnswerActionDescriptionTranslation { get; }

        private readonly ICampaignService _campaignService;

        public string CardCode { get; }

        public AddCardAnswerAction(string cardCode, ICampaignService campaignService, string answerActionDescriptionTranslation = null)
        {
            _campaignService = campaignService;
            CardCode = cardCode;
            AnswerActionDescriptionTranslation = answerActionDescriptionTranslation;
        }

        public void StartAction()
        {
            _campaignService.AddCard(CardCode);
        }
    }
}
