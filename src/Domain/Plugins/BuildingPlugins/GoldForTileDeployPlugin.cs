/*
 * A building plugin that pays gold for tiles within a square range around the building. At
 * construction it counts the tiles already in that range and creates one gold generator for their
 * total. The remaining range locations are kept. Each later TileAdded event on one of them creates
 * a generator for one tile's gold and drops that location, so each location pays only once.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class GoldForTileDeployPlugin : BaseEntity, IPlugin, IConsumer<TileAddedEventArgs, MissionEvent>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly Point _location;
        private readonly int _goldPerTile;
        private readonly List<Point> _tilesLeft;
        
        public GoldForTileDeployPlugin(PluginModel pluginModel, IBuilding building,
            IMissionDataManager missionDataManager, MissionMessenger missionMessenger, GoldService goldService)
        {
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _location = building.Location;

            int range = int.Parse(pluginModel.Settings["Range"]);
            Point[] locations = _location.GetSquareRange(range);
            
            KeyValuePair<Point, Tile>[] visitedLocaitons = missionDataManager.Tiles
                .Where(x => locations.Contains(x.Key))
                .ToArray();

            _goldPerTile = int.Parse(pluginModel.Settings["GoldPerTile"]);

            // Example: 3 tiles already in range with GoldPerTile 5 create one generator of 15
            // gold. With no tiles in range, a generator of 0 is still requested.
            int amountToSpawn = visitedLocaitons.Length * _goldPerTile;
            _goldService.CreateGoldGenerator(amountToSpawn, _location);

            // Except also removes duplicate locations, so the list holds each unpaid location
            // once.
            _tilesLeft = locations.Except(visitedLocaitons.Select(x => x.Key)).ToList();
            
            missionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            Tile tile = eventArgs.Tile;
            // Tiles outside the range, or on locations already paid, are ignored.
            if (!_tilesLeft.Contains(tile.Location))
            {
                return;
            }
            
            _goldService.CreateGoldGenerator(_goldPerTile, _location);
            _tilesLeft.Remove(tile.Location);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.TileAdded, this);
        }
    }
}
