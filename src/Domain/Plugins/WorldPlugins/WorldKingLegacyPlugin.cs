/*
 * Spawns a gold generator at the map center when the mission initialises and at every day start.
 * The amount shrinks as the player builds: the configured multiplier times ActCode plus one, minus
 * the number of player tiles holding a building or castle building. Nothing spawns when that
 * result is zero or below. The plugin registers as a mission-init consumer and for DayStarted, and
 * Disposed removes both registrations. The per-frame update does nothing.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldKingLegacyPlugin : BaseEntity, IPluginWithUpdate, IOnMissionInitConsumer, IMissionEventConsumer<DayStartedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly CampaignService _campaignService;
        private readonly GoldService _goldService;
        private readonly TileService _tileService;
        private readonly int _goldAmountPerActMultiplier;

        public PluginType PluginType => PluginType.WorldKingLegacy;

        public WorldKingLegacyPlugin(PluginModel pluginModel, MissionMessenger missionMessenger, IMissionDataManager missionDataManager,
            CampaignService campaignService, GoldService goldService, TileService tileService)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _campaignService = campaignService;
            _goldService = goldService;
            _tileService = tileService;

            _goldAmountPerActMultiplier = int.Parse(pluginModel.Settings["GoldAmountPerActMultiplier"]);

            _missionMessenger.Register(this);
            _missionMessenger.Register(MissionEvent.DayStarted, this);
        }

        public void OnMissionInit()
        {
            TrySpawnGoldGenerator();
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            TrySpawnGoldGenerator();
        }

        public void OnUpdate(float gameSpeed, float deltaTime)
        {
        }

        private void TrySpawnGoldGenerator()
        {
            // Adding one makes an ActCode of 0 yield one multiple of the setting rather than none.
            int actCode = _campaignService.Campaign.ActiveAct.ActCode + 1;
            int goldAmount = _goldAmountPerActMultiplier * actCode - GetNumberOfTilesWithBuildings(); //gold amount equals the multiplier per act code minus every already built building within player's territory
            // E.g. multiplier 50 and ActCode 1 give 100; with 3 built player tiles the generator
            // holds 97, and with 100 or more built tiles no generator appears.
            if (goldAmount > 0)
            {
                _goldService.CreateGoldGenerator(goldAmount, Point.Center);
            }
        }

        private int GetNumberOfTilesWithBuildings()
        {
            int result = 0;
            // A pooled HashSet gathers building locations, so a point holding both a building and
            // a castle building counts once. Only points that are also player tiles are counted.
            using (CollectionPool<HashSet<Point>, Point>.Get(out HashSet<Point> buildingLocations))
            {
                foreach (Building building in _missionDataManager.Buildings.Values)
                {
                    buildingLocations.Add(building.Location);
                }
                foreach (BuildingCastle buildingCastle in _missionDataManager.BuildingCastles.Values)
                {
                    buildingLocations.Add(buildingCastle.Location);
                }
                foreach (Point location in _tileService.GetPlayerTileLocations())
                {
                    if (buildingLocations.Contains(location))
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(this);
            _missionMessenger.Remove(MissionEvent.DayStarted, this);
        }
    }
}
