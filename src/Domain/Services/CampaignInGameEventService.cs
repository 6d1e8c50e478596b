/*
 * Turns each campaign shop opening into a CampaignOpenAnyShop in-game event with no parameters,
 * raised back through the campaign messenger. No events are raised until Start subscribes the
 * handler, and calling Start twice would attach the handler twice.
 */
using System;
using Orx.Core.Domain.InGameEventParameters;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Services
{
    public class CampaignInGameEventService
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly CampaignMessenger _campaignMessenger;

        public CampaignInGameEventService(IGameDataManager gameDataManager, CampaignMessenger campaignMessenger)
        {
            _gameDataManager = gameDataManager;
            _campaignMessenger = campaignMessenger;
        }

        public void Start()
        {
            _campaignMessenger.OnShopOpened += CampaignMessenger_OnShopOpened;
        }

        private void CampaignMessenger_OnShopOpened(object sender, EventArgs e)
        {
            RaiseEvent(InGameEventCode.CampaignOpenAnyShop);
        }

        private void RaiseEvent(InGameEventCode inGameEventCode, IInGameEventParameters parameters = null)
        {
            _campaignMessenger.InGameEventAppeared(inGameEventCode, parameters);
        }
    }
}
