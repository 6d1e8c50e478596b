/*
 * Answer action that grants a reward by code through ICampaignService.AddReward; the factory reads
 * the code from the RewardCode setting, and the model supplies only the description translation.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using GameData.Models;
    using Interfaces;
    using Services;

    public class AddRewardAnswerAction : IAnswerAction
    {
        public string AnswerActionDescriptionTranslation { get; }
        public string RewardCode { get; }

        private readonly ICampaignService _campaignService;

        public AddRewardAnswerAction(AnswerActionModel model, string rewardCode, ICampaignService campaignService)
        {
            _campaignService = campaignService;
            AnswerActionDescriptionTranslation = model.AnswerActionDescriptionTranslation;
            RewardCode = rewardCode;
        }

        public void StartAction()
        {
            _campaignService.AddReward(RewardCode);
        }
    }
}
