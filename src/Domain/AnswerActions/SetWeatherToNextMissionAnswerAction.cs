/*
 * Answer action that carries a weather code, picked by the factory from the WeatherCode setting,
 * and asks ICampaignService to apply it to the next mission when started; the model contributes
 * only the description translation.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using GameData.Models;
    using Interfaces;
    using Services;

    public class SetWeatherToNextMissionAnswerAction : IAnswerAction
    {
        public string AnswerActionDescriptionTranslation { get; }

        private readonly string _weatherCode;
        public string WeatherCode => _weatherCode;

        private readonly ICampaignService _campaignService;

        public SetWeatherToNextMissionAnswerAction(AnswerActionModel model, string weatherCode, ICampaignService campaignService)
        {
            _weatherCode = weatherCode;
            _campaignService = campaignService;
            AnswerActionDescriptionTranslation = model.AnswerActionDescriptionTranslation;
        }

        public void StartAction()
        {
            _campaignService.SetWeatherToNextMission(_weatherCode);
        }
    }
}
