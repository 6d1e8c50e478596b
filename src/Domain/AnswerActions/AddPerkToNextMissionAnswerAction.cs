/*
 * Answer action that holds a perk code chosen by the factory and, when started, asks
 * ICampaignService to attach that perk to the next mission; the model supplies only the
 * description translation.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using GameData.Models;
    using Interfaces;
    using Services;

    public class AddPerkToNextMissionAnswerAction : IAnswerAction
    {
        public string AnswerActionDescriptionTranslation { get; }

        private readonly string _perkCode;
        public string PerkCode => _perkCode;

        private readonly ICampaignService _campaignService;

        public AddPerkToNextMissionAnswerAction(AnswerActionModel model, string perkCode, ICampaignService campaignService)
        {
            _perkCode = perkCode;
            _campaignService = campaignService;
            AnswerActionDescriptionTranslation = model.AnswerActionDescriptionTranslation;
        }

        public void StartAction()
        {
            _campaignService.AddPerkToNextMission(_perkCode);
        }
    }
}
