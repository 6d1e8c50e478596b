/*
 * Answer action that removes a card from the campaign. It keeps the whole model and reads the
 * CardCode setting and the description at use time, and it deletes through the service's Campaign
 * object rather than through a service method.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using GameData.Models;
    using Interfaces;
    using Services;

    public class RemoveCardAnswerAction : IAnswerAction
    {
        private readonly AnswerActionModel _model;
        public string AnswerActionDescriptionTranslation => _model.AnswerActionDescriptionTranslation;
        
        private readonly ICampaignService _campaignService;

        public RemoveCardAnswerAction(AnswerActionModel model, ICampaignService campaignService)
        {
            _model = model;
            _campaignService = campaignService;
        }

        public void StartAction()
        {
            var cardCode = _model.Settings["CardCode"];
            _campaignService.Campaign.DeleteCard(cardCode);
        }
    }
}
