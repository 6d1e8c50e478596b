/*
 * Pays gold each night for every road that is at least a set number of parts long. The constructor
 * parses the length and gold settings and screens the roads already in the mission. It then
 * subscribes to road completion to screen new roads and registers for NightStarted. Each night,
 * every qualifying road gets its own gold generator on a random tile of that road. Disposed
 * removes both subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldTaxPouchPlugin : BaseEntity, IPlugin, IMissionEventConsumer<NightStartedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly int _minRoadLength;
        private readonly int _goldPerRoad;
        /// <summary>
        /// Roads are only ever added to this list, never removed, so each qualifying road pays
        /// every night.
        /// </summary>
        private readonly List<Road> _longRoads;

        public WorldTaxPouchPlugin(PluginModel pluginModel, MissionMessenger missionMessenger,
            IMissionDataManager missionDataManager, GoldService goldService)
        {
            _missionMessenger = missionMessenger;
            _goldService = goldService;

            _minRoadLength = int.Parse(pluginModel.Settings["MinRoadLength"]);
            _goldPerRoad = int.Parse(pluginModel.Settings["GoldPerRoad"]);
            _longRoads = new List<Road>();

            foreach (Road road in missionDataManager.Roads.Values)
            {
                TryAddLongRoad(road);
            }

            missionMessenger.OnRoadCompleted += OnRoadCompleted;
            missionMessenger.Register(MissionEvent.NightStarted, this);
        }

        public void Consume(NightStartedEventArgs eventArgs)
        {
            foreach (Road road in _longRoads)
            {
                SpawnGoldGenerator(road);
            }
        }

        private void OnRoadCompleted(object sender, RoadCompletedEventArgs e)
        {
            TryAddLongRoad(e.Road);
        }

        private void SpawnGoldGenerator(Road road)
        {
            // The road's locations are copied to an array so one can be picked by index, and the
            // full set is handed to the generator with it.
            Point[] locations = road.Locations.ToArray();
            Point location = locations[RandomHelper.TrueRnd.Next(locations.Length)];
            _goldService.CreateGoldGenerator(_goldPerRoad, location, locations);
        }

        private void TryAddLongRoad(Road road)
        {
            // Length is measured in road parts; e.g. with a minimum of 5, a road of 4 parts never
            // pays.
            bool roadIsLongEnough = road.RoadParts.Count >= _minRoadLength;

            if (roadIsLongEnough)
            {
                _longRoads.Add(road);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnRoadCompleted -= OnRoadCompleted;
            _missionMessenger.Remove(MissionEvent.NightStarted, this);
        }
    }
}
