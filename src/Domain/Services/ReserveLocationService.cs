/*
 * Maintains two sets of map locations in the mission data manager: reserved locations and
 * available locations. Construction reserves every wave spawn point, dead location and blocked
 * location known to the soil and wave services. Available locations grow through
 * TryAddNeighboursToAvailableLocations, which takes the points within the mission's
 * available-tiles range around a point and adds those that are on the map, free of tiles and not
 * blocked. AddAvailableLocation and RemoveAvailableLocation edit that set directly.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData.Models;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Services
{
    public class ReserveLocationService
    {
        private readonly SoilService _soilService;
        private readonly IMissionDataManager _missionDataManager;
        
        private readonly int _mapSizeX;
        private readonly int _mapSizeY;
        
        /// <summary>
        /// Radius used when offering the neighbours of a point as available locations.
        /// </summary>
        private readonly int _availableRange;
       
        public ReserveLocationService(SoilService soilService, WaveService waveService, IMissionDataManager missionDataManager)
        {
            _soilService = soilService;
            _missionDataManager = missionDataManager;
            MapModel map = missionDataManager.Mission.Map;
            _mapSizeX = map.XLength;
            _mapSizeY = map.YLength;
            
            ReserveSpawnLocations(waveService);
            ReserveDeadLocations(soilService);
            ReserveBlockedLocations(soilService);

            _availableRange = missionDataManager.Mission.AvailableTilesRange;
        }

        /// <summary>
        /// A location that is already reserved keeps its first reservation, including its
        /// allowSpawnRoadTile flag.
        /// </summary>
        public void ReserveLocation(Point location, bool allowSpawnRoadTile = false)
        {
            if (!_missionDataManager.ReservedLocations.ContainsKey(location))
            {
                ReserveLocationInner(location, allowSpawnRoadTile);
            }
        }
        
        private void ReserveLocationInner(Point location, bool allowSpawnRoadTile)
        {
            var reservedLocation = new ReservedLocation(location, allowSpawnRoadTile);
            _missionDataManager.ReservedLocations.Add(location, reservedLocation);
        }

        /// <summary>
        /// Does nothing when the location is not reserved.
        /// </summary>
        public void ReleaseLocation(Point location)
        {
            if (_missionDataManager.ReservedLocations.ContainsKey(location))
            {
                _missionDataManager.ReservedLocations.Remove(location);
            }
        }

        public void RemoveAvailableLocation(Point location)
        {
            if (_missionDataManager.AvailableLocations.Contains(location))
            {
                _missionDataManager.AvailableLocations.Remove(location);
            }
        }

        /// <summary>
        /// The pooled set is returned to the pool when the using block ends, so it must not be kept
        /// beyond it.
        /// </summary>
        public void TryAddNeighboursToAvailableLocations(Point point, bool exceptGeneratedTiles)
        {
            using (CollectionPool<System.Collections.Generic.HashSet<Point>, Point>.Get(out var availablePoints))
            {
                point.GetCircleRangeHashSet(_availableRange, availablePoints, true);
                foreach (Point availablePoint in availablePoints)
                {
                    TryAddAvailableLocation(availablePoint);
                }
            }
        }

        /// <summary>
        /// Adds the location without the map, tile and blocked checks that TryAddAvailableLocation
        /// makes.
        /// </summary>
        public void AddAvailableLocation(Point location)
        {
            _missionDataManager.AvailableLocations.Add(location);
        }

        private void TryAddAvailableLocation(Point location)
        {
            if (_missionDataManager.AvailableLocations.Contains(location) 
                || IsOutOfMap(location)
                || _missionDataManager.Tiles.ContainsKey(location) 
                || _soilService.BlockedLocations.Contains(location))
            {
                return;
            }

            _missionDataManager.AvailableLocations.Add(location);
        }

        private void ReserveSpawnLocations(WaveService waveService)
        {
            foreach (Point spawnPos in waveService.WavePartSpawnLocations)
            {
                ReserveLocation(spawnPos);
            }
        }

        private void ReserveDeadLocations(SoilService soilService)
        {
            foreach (Point deadLocation in soilService.DeadLocations)
            {
                ReserveLocation(deadLocation);
            }
        }

        private void ReserveBlockedLocations(SoilService soilService)
        {
            foreach (Point blockedLocation in soilService.BlockedLocations)
            {
                ReserveLocation(blockedLocation);
            }
        }

        /// <summary>
        /// Coordinates are checked by absolute value, so the map spans both sides of zero: with
        /// XLength 10, X from -9 to 9 is inside and 10 or -10 is outside.
        /// </summary>
        private bool IsOutOfMap(Point location)
        {
            return Math.Abs(location.X) >= _mapSizeX || Math.Abs(location.Y) >= _mapSizeY;
        }
    }
}
