/*
 * A building plugin that creates a one-time gold generator sized by the length of the road through
 * the building. If an existing road already contains the building's location, the gold is
 * generated in the constructor and no subscription is made. Otherwise the plugin waits for the
 * first completed road that contains the location, pays for it, and unsubscribes.
 */
using System;
using System.Globalization;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class VillagePlugin : BaseEntity, IPlugin
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly Point _location;
        private readonly float _coinMultiplier;

        public VillagePlugin(PluginModel pluginModel, IBuilding entity,
            IMissionDataManager missionDataManager, MissionMessenger missionMessenger, GoldService goldService)
        {
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _location = entity.Location;

            // Parsed with the invariant culture, so a decimal point is read the same way on every
            // locale.
            _coinMultiplier = float.Parse(pluginModel.Settings["CoinMultiplier"], CultureInfo.InvariantCulture);

            // Only the first matching road in enumeration order pays, and the early return skips
            // the subscription.
            Road firstCompleteRoad = missionDataManager.Roads.Values.FirstOrDefault(x => x.Locations.Contains(entity.Location));
            if (firstCompleteRoad != null)
            {
                GenerateGold(firstCompleteRoad);
                return;
            }

            missionMessenger.OnRoadCompleted += MissionMessengerOnOnRoadCompleted;
        }

        private void MissionMessengerOnOnRoadCompleted(object sender, RoadCompletedEventArgs e)
        {
            if (!e.Road.Locations.Contains(_location))
            {
                return;
            }
            
            GenerateGold(e.Road);
            // Unsubscribing right after paying keeps later completed roads through the same
            // location from paying again.
            _missionMessenger.OnRoadCompleted -= MissionMessengerOnOnRoadCompleted;
        }

        private void GenerateGold(Road road)
        {
            int roadLength = road.RoadParts.Count;
            // Rounds up: 7 road parts at a multiplier of 1.5 give 10.5, so the generator gets 11
            // gold.
            int goldAmount = (int) Math.Ceiling(roadLength * _coinMultiplier);
            _goldService.CreateGoldGenerator(goldAmount, _location);
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Removing a handler that was never added, or was already removed, has no effect on a
            // C# event, so this is correct on both paths.
            _missionMessenger.OnRoadCompleted -= MissionMessengerOnOnRoadCompleted;
        }
    }
}
