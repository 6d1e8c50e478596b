/*
 * Adds cards to the player's draw deck once the forge's location lies on a road. The number of
 * cards grows with the number of parts in that road. If an existing road already contains the
 * location, the cards are added during construction. Otherwise the plugin waits for a completed
 * road that contains the location, adds the cards once and unsubscribes. Card choice is delegated
 * to RewardHelper using the reward model named in the settings.
 */
using System;
using System.Linq;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class ForgePlugin : BaseEntity, IPlugin
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly IPlayerDeckService _playerDeckService;
        private readonly CampaignService _campaignService;
        private readonly Common.Point _location;
        private readonly float _cardMultiplier;
        private readonly RewardModel _rewardModel;

        public ForgePlugin(PluginModel pluginModel,
            IBuilding entity,
            IGameDataManager gameDataManager,
            IMissionDataManager missionDataManager,
            MissionMessenger missionMessenger,
            IPlayerDeckService playerDeckService,
            CampaignService campaignService)
        {
            _gameDataManager = gameDataManager;
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _playerDeckService = playerDeckService;
            _campaignService = campaignService;
            _location = entity.Location;
            
            // Parsing with the invariant culture means the setting must use a dot as the decimal
            // separator, whatever the system locale.
            _cardMultiplier = float.Parse(pluginModel.Settings["CardMultiplier"], System.Globalization.CultureInfo.InvariantCulture);
            var rewardCode = pluginModel.Settings["RewardCode"];
            _rewardModel = gameDataManager.Rewards.GetItem(rewardCode);

            // If several roads contain the location, only the first one found is used.
            var road = missionDataManager.Roads.Values
                .FirstOrDefault(x => x.Locations.Contains(entity.Location));
            
            if (road != null)
            {
                AddWeaponToDeck(road);
            }
            else
            {
                missionMessenger.OnRoadCompleted += MissionMessengerOnOnRoadCompleted;       
            }
        }

        private void MissionMessengerOnOnRoadCompleted(object sender, RoadCompletedEventArgs e)
        {
            // Roads that do not pass through the forge are ignored, and the handler stays attached
            // for the next one.
            if (!e.Road.Locations.Contains(_location))
            {
                return;
            }
            
            AddWeaponToDeck(e.Road);
            _missionMessenger.OnRoadCompleted -= MissionMessengerOnOnRoadCompleted;
        }

        private void AddWeaponToDeck(Road road)
        {
            var roadPartsCount = road.RoadParts.Count;
            // Rounds up. For example, 5 road parts with a multiplier of 0.5 gives 2.5, so 3 cards
            // are requested; a multiplier of zero requests none.
            var cardsToSelect = (int)Math.Ceiling(roadPartsCount * _cardMultiplier);
            var cardsToOfferTo = RewardHelper.GetCardsToSelect(_rewardModel, _missionDataManager, _campaignService, _gameDataManager,
                cardCount: cardsToSelect,
                onlyPermanentCards: true);
            foreach (var card in cardsToOfferTo)
            {
                _playerDeckService.AddCardToDrawDeck(card.CardCode, false, _location);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Covers a forge disposed before its road was completed; removing a handler that is
            // not attached has no effect.
            _missionMessenger.OnRoadCompleted -= MissionMessengerOnOnRoadCompleted;
        }
    }
}
