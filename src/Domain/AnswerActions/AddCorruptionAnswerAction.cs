/*
 * Answer action that reads CorruptionAmount from the model's settings once, at construction, and
 * passes it to ICampaignService.PayCorruption each time it is started.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using System;
    using GameData.Models;
    using Interfaces;
    using Services;

    public class AddCorruptionAnswerAction : IAnswerAction
    {
        public string AnswerActionDescriptionTranslation { get; }

        private readonly ICampaignService _campaignService;
        public readonly int CorruptionAmount;
        
        public AddCorruptionAnswerAction(AnswerActionModel model, ICampaignService campaignService)
        {
            _campaignService = campaignService;
            AnswerActionDescriptionTranslation = model.AnswerActionDescriptionTranslation;
            // Parsing here means a non-numeric setting fails when the action is built, not when it
            // runs.
            CorruptionAmount = Int32.Parse(model.Settings["CorruptionAmount"]);
        }

        public void StartAction()
        {
            _campaignService.PayCorruption(CorruptionAmount);
        }
    }
}
