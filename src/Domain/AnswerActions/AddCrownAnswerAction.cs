/*
 * Answer action that parses CrownCount from the model settings when it is built and adds that many
 * crowns through ICampaignService on each StartAction.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using System;
    using GameData.Models;
    using Interfaces;
    using Services;

    public class AddCrownAnswerAction : IAnswerAction
    {
        private readonly ICampaignService _campaignService;
        private readonly int _crownCount;
        public int CrownCount => _crownCount;
        public string AnswerActionDescriptionTranslation { get; }

        public AddCrownAnswerAction(AnswerActionModel model, ICampaignService campaignService)
        {
            _campaignService = campaignService;
            // A non-numeric CrownCount throws here, while the factory is building the answer.
            _crownCount = Int32.Parse(model.Settings["CrownCount"]);
            AnswerActionDescriptionTranslation = model.AnswerActionDescriptionTranslation;
        }

        public void StartAction()
        {
            _campaignService.AddCrown(_crownCount);
        }
    }
}
