/*
 * Sets up the mission's starting map at construction. First it records ground borders around
 * soil-blocked locations. Next it adds an all-field tile, with its borders, at each vault and
 * village spawn point. Last it offers the start location's tiles to the reserve service as
 * available locations. FillBorders never overwrites an existing border, so this order decides
 * which side ground a shared edge keeps. Afterwards the class answers player-tile queries and
 * invalidates the suitability cache around a changed tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Utils;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public class TileService
    {
        readonly IGameDataManager _gameDataManager;
        readonly IMissionDataManager _missionDataManager;
        readonly MissionMessenger _missionMessenger;
        readonly SoilService _soilService;
        readonly ReserveLocationService _reserveLocationService;
        readonly BuildingService _buildingService;
        readonly PerkService _perkService;
        readonly GoldService _goldService;
        readonly AreaEffectObserver _areaEffectObserver;
        readonly CastleService _castleService;
        readonly ITargetObserver _targetObserver;
        readonly ObstacleObserver _obstacleObserver;
        readonly MissionStatisticService _missionStatisticService;

        readonly DamageForwardService _damageForwardService;
        readonly ChainHitService _chainHitService;
        readonly AntiDecorationObserver _antiDecorationObserver;
        readonly BlockedLocationService _blockedLocationService;
        readonly IVillageService _villageService;

        public TileService(
            IGameDataManager gameDataManager,
            IMissionDataManager missionDataManager,
            MissionMessenger missionMessenger,
            SoilService soilService,
            ReserveLocationService reserveLocationService,
            BuildingService buildingService,
            PerkService perkService,
            GoldService goldService,
            AreaEffectObserver areaEffectObserver,
            CastleService castleService,
            ITargetObserver targetObserver,
            ObstacleObserver obstacleObserver,
            MissionStatisticService missionStatisticService,
            DamageForwardService damageForwardService,
            ChainHitService chainHitService,
            AntiDecorationObserver antiDecorationObserver,
            BlockedLocationService blockedLocationService,
            IVillageService villageService)
        {
            _gameDataManager = gameDataManager;
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _soilService = soilService;
            _reserveLocationService = reserveLocationService;
            _buildingService = buildingService;
            _perkService = perkService;
            _goldService = goldService;
            _areaEffectObserver = areaEffectObserver;
            _castleService = castleService;
            _targetObserver = targetObserver;
            _obstacleObserver = obstacleObserver;
            _missionStatisticService = missionStatisticService;
            _damageForwardService = damageForwardService;
            _chainHitService = chainHitService;
            _antiDecorationObserver = antiDecorationObserver;
            _blockedLocationService = blockedLocationService;
            _villageService = villageService;

            var vaultSpawnPoints = missionDataManager.Mission.VaultSpawnPoints;
            var villageSpawnPoints = missionDataManager.Mission.VillageSpawnPoints;
            var startLocationModel = gameDataManager.StartLocations.GetItem(missionDataManager.Mission.StartLocationCode);
            // Blocked-location borders go in before spawn tiles, so on an edge both touch, the
            // blocked side's ground is kept.
            FillNeutralBorders(soilService.BlockedLocations);
            AddInitialTiles(vaultSpawnPoints, villageSpawnPoints, startLocationModel);
        }

        /// <summary>
        /// A new set is built on every call. It holds the locations of tiles whose IsNeutral is
        /// false.
        /// </summary>
        public HashSet<Point> GetPlayerTileLocations()
        {
            return new HashSet<Point>(
                _missionDataManager.Tiles
                    .Where(x => !x.Value.IsNeutral)
                    .Select(x => x.Key));
        }

        void AddInitialTiles(
            List<VaultSpawnPoint> vaultSpawnPoints,
            List<VillageSpawnPoint> villageSpawnPoints,
            StartLocationModel startLocationModel)
        {
            foreach (var vaultSpawnPoint in vaultSpawnPoints)
            {
                // Four Field sides; FillBorders indexes this array once per side up to
                // Constants.TileSideCount.
                var vaultSpawnPointTile = new Tile(vaultSpawnPoint.Location, new[]
                {
                    GroundType.Field,
                    GroundType.Field,
                    GroundType.Field,
                    GroundType.Field,
                }, true);
                // Dictionary.Add throws ArgumentException if two spawn points share a location.
                _missionDataManager.Tiles.Add(vaultSpawnPoint.Location, vaultSpawnPointTile);
                FillBorders(vaultSpawnPointTile.Location, vaultSpawnPointTile.Sides);
            }
            
            foreach (var villageSpawnPoint in villageSpawnPoints)
            {
                var villageSpawnPointTile = new Tile(villageSpawnPoint.Location, new[]
                {
                    GroundType.Field,
                    GroundType.Field,
                    GroundType.Field,
                    GroundType.Field,
                }, true);
                _missionDataManager.Tiles.Add(villageSpawnPoint.Location, villageSpawnPointTile);
                FillBorders(villageSpawnPointTile.Location, villageSpawnPointTile.Sides);
            }

            // A start location with no start tiles fails here, after the spawn tiles have already
            // been added.
            if (startLocationModel.StartTiles.Length < 1)
                throw new ApplicationException("Start Tiles are missing!");

            foreach (MissionStartTileModel missionStartTileModel in startLocationModel.StartTiles)
            {
                // Start tiles are not placed as tiles here; they are only registered as available
                // locations with the reserve service.
                _reserveLocationService.AddAvailableLocation(missionStartTileModel.Point);
            }
        }

        public void InvalidateIsSuitableCache(Tile tile)
        {
            // The set handed to the cache holds the tile's own point plus every point from
            // GetNeighboursHashSet.
            var tileLocationNeighbours = tile.Location.GetNeighboursHashSet();
            tileLocationNeighbours.Add(tile.Location);
            _missionDataManager.LocationsIsSuitableCache.InvalidateIsSuitableCache(tileLocationNeighbours);
        }

        void FillNeutralBorders(HashSet<Point> blockedLocations)
        {
            foreach (Point blockedLocation in blockedLocations)
            {
                FillBorders(blockedLocation, SoilHelper.GetSidesForBlockedLocation(blockedLocation, _soilService.Soils));
            }
        }

        /// <summary>
        /// sides[i] is paired with the i-th point from GetNeighbours, so both must follow the same
        /// side order. A border already recorded keeps its first ground value. A side of
        /// GroundType.Any adds no entry at all, leaving that edge unrecorded.
        /// </summary>
        public void FillBorders(Point location, GroundType[] sides)
        {
            var newBorderLocations = location.GetNeighbours();
            for (int i = 0; i < Constants.TileSideCount; i++)
            {
                var border = new Border(location, newBorderLocations[i]);
                if (_missionDataManager.Borders.ContainsKey(border))
                    continue;
                var sideGround = sides[i];
                if (sideGround == GroundType.Any)
                    continue;
                _missionDataManager.Borders.Add(border, sideGround);
            }
        }
    }
}
