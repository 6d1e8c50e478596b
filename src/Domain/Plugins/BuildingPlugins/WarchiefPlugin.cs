/*
 * Rewards a building once it sits inside a nomad land. It creates a gold generator worth the
 * land's tile count times a configured gold per tile, and gives a configured perk to each fence of
 * that land. If a nomad land already contains the building location, the reward is applied during
 * construction. Otherwise the plugin registers for nomad-land-added events, applies the reward to
 * the first land containing the location, and stops listening.
 */
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class WarchiefPlugin : BaseEntity, IPlugin, IConsumer<NomadLandAddedEventArgs, MissionEvent>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly IGameDataManager _gameDataManager;
        private readonly Point _buildingLocation;
        private readonly int _goldPerNomadLandTile;
        private readonly string _perkCodeForFences;

        public PluginType PluginType => PluginType.Warchief;

        public WarchiefPlugin(PluginModel pluginModel, Point buildingLocation, IGameDataManager gameDataManager, GoldService goldService, INomadLandService nomadLandService, MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _gameDataManager = gameDataManager;
            _buildingLocation = buildingLocation;
            // int.Parse throws on a missing or non-integer setting.
            _goldPerNomadLandTile = int.Parse(pluginModel.Settings["GoldPerNomadLandTile"]);
            _perkCodeForFences = pluginModel.Settings["PerkCode"];

            if (nomadLandService.TryGetNomadLandByLocation(_buildingLocation, out var nomadLand))
            {
                ApplyPluginEffect(nomadLand);
            }
            else
            {
                _missionMessenger.Register<NomadLandAddedEventArgs>(MissionEvent.NomadLandAdded, this);
            }
        }

        public void Consume(NomadLandAddedEventArgs eventArgs)
        {
            // Lands that do not contain the building are ignored, and registration stays in place
            // for later ones.
            if (eventArgs.NomadLand.Locations.Contains(_buildingLocation))
            {
                ApplyPluginEffect(eventArgs.NomadLand);
                _missionMessenger.Remove(MissionEvent.NomadLandAdded, this);
            }
        }

        private void ApplyPluginEffect(NomadLand nomadLand)
        {
            // For example, a land of 12 tiles at 3 gold per tile creates a generator worth 36
            // gold.
            _goldService.CreateGoldGenerator(nomadLand.LocationsCount * _goldPerNomadLandTile, _buildingLocation);
            if (nomadLand.Fences.Count > 0)
            {
                AddPerkToFences(nomadLand.Fences);
            }
        }

        private void AddPerkToFences(List<Building> nomadLandFences)
        {
            var perkModel = _gameDataManager.Perks.GetItem(_perkCodeForFences);
            // A single Perk object is built from the model, and that same instance is passed to
            // every fence.
            var perk = new Perk(perkModel);
            foreach (var fence in nomadLandFences)
            {
                fence.AddPerk(perk);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Covers a plugin disposed while still waiting for a nomad land.
            _missionMessenger.Remove(MissionEvent.NomadLandAdded, this);
        }
    }
}
