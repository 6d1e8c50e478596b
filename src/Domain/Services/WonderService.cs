/*
 * Places wonders on free map points near non-neutral tiles and keeps the list of live wonders.
 * TryCreateWonder looks up the model and asks GetSuitableLocations for candidate points. It then
 * picks a random point, or a random corner for lairs, has WonderFactory build the wonder, stores
 * it and announces it with WonderAddedEventArgs. Candidate points are recomputed on every attempt
 * from the current tiles, reserved locations and soils. A wonder leaves the list when a
 * WonderFinished event reaches Consume, for which the constructor registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Helpers;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Services
{
    public class WonderService : BaseEntity, IMissionEventConsumer<WonderFinishedEventArgs>, IWonderService
    {
        private readonly MissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly SoilService _soilService;
        private readonly WonderFactory _wonderFactory;
        /// <summary>
        /// Every tile point inside the map, computed once. GetSuitableLocations works on a copy, so
        /// this set is never reduced.
        /// </summary>
        private readonly HashSet<Point> _allMapLocations;
        /// <summary>
        /// Radius around each non-neutral tile inside which no wonder may spawn.
        /// </summary>
        private readonly int _distanceFromTileMin;
        /// <summary>
        /// Radius around each non-neutral tile that marks the preferred spawn area.
        /// </summary>
        private readonly int _distanceFromTileMax;
        private readonly List<IWonder> _wonders;
        
        public int WondersCount => _wonders.Count;
        public List<IWonder> Wonders => _wonders;
        
        public WonderService(IGameDataManager gameDataManager, MissionDataManager missionDataManager, 
            MissionMessenger missionMessenger, SoilService soilService, WonderFactory wonderFactory)
        {
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _soilService = soilService;
            _wonderFactory = wonderFactory;
            _wonders = new List<IWonder>();

            _allMapLocations = _missionDataManager.Mission.Map.GetTilePointsInside();
            _distanceFromTileMin = gameDataManager.Settings.WonderSpawnDistanceFromTileMin;
            _distanceFromTileMax = gameDataManager.Settings.WonderSpawnDistanceFromTileMax;
            
            missionMessenger.Register<WonderFinishedEventArgs>(MissionEvent.WonderFinished, this);
        }

        public bool TryCreateWonder(string wonderCode, out IWonder wonder)
        {
            wonder = null;

            var wonderModel = _gameDataManager.Wonders.GetItem(wonderCode);
            
            // When no location or corner is found, wonder stays null, nothing is added and the
            // method returns false. Unknown types throw.
            switch (wonderModel.Type)
            {
                case WonderType.Treasure:
                case WonderType.Monster:
                case WonderType.Relic:	
                    if (TryGetRandomAvailableLocation(out var location))
                    {
                        wonder = _wonderFactory.CreateWonder(wonderModel, location);
                        AddWonderInner(wonder);
                    }
                    
                    break;
					
                case WonderType.MonstersLair:
                    if (TryGetRandomAvailableCorner(out var corner))
                    {
                        wonder = _wonderFactory.CreateWonder(wonderModel, corner);
                        AddWonderInner(wonder);
                    }
                    
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return wonder != null;
        }

		public void Consume(WonderFinishedEventArgs eventArgs)
		{
			// Removal happens only through this event. Wonders that finish without raising it stay
			// in the list.
			_wonders.Remove(eventArgs.Wonder);
		}

		private void AddWonderInner(IWonder wonder)
        {
			_wonders.Add(wonder);
	        _missionMessenger.Invoke(new WonderAddedEventArgs(wonder));
        }

        private bool TryGetRandomAvailableLocation(out Point location)
        {
            location = Point.Center;
            var allLocations = GetSuitableLocations(out var firstPriorityLocations);
            // Preferred points win whenever there are any. For example, if 12 preferred points are
            // free, one of those 12 is chosen even when hundreds of other points are available.
            var availableLocations = firstPriorityLocations.Count > 0 ? firstPriorityLocations : allLocations;

            if (availableLocations.Count == 0)
            {
                return false;
            }
			
            // ElementAt on a HashSet walks the enumeration up to the index, so the cost grows with
            // the set size. Next gives an index from 0 to Count minus 1.
            location = availableLocations.ElementAt(RandomHelper.TrueRnd.Next(availableLocations.Count));
            return true;
        }

        private bool TryGetRandomAvailableCorner(out Corner corner)
        {
            var allLocations = GetSuitableLocations(out var firstPriorityLocations);
            // All locations are searched only when no corner can be formed from the preferred
            // points.
            corner = CornerHelper.GetRandomCornerFromLocations(firstPriorityLocations, RandomHelper.TrueRnd) 
                     ?? CornerHelper.GetRandomCornerFromLocations(allLocations, RandomHelper.TrueRnd);
            return corner != null;
        }

		/// <summary>
		/// Returns the free points: map points, minus those within the minimum radius of any
		/// non-neutral tile, minus reserved locations, minus the points of soils with obstacles.
		/// The out set holds the free points within the maximum radius of some non-neutral tile.
		/// With a minimum of 2 and a maximum of 4, the preferred points form a ring between the two
		/// radii around each tile, unless another tile is closer than 2.
		/// </summary>
		private HashSet<Point> GetSuitableLocations(out HashSet<Point> firstPriorityLocations)
        {
            var allLocations = new HashSet<Point>(_allMapLocations);

            // remove all locations too close to tiles
			foreach (var tilePair in _missionDataManager.Tiles)
			{
				var tile = tilePair.Value;

				// Neutral tiles neither block nearby points nor draw wonders toward them.
				if (tile.IsNeutral)
					continue;

				var tilePoint = tile.Location;

                // Unity's CollectionPool clears the set when it is released at the end of the
                // using block, so each tile starts with an empty set.
                using (CollectionPool<HashSet<Point>, Point>.Get(out var pointsToRemove))
				{
                    tilePoint.GetCircleRangeHashSet(_distanceFromTileMin, pointsToRemove);
                    allLocations.ExceptWith(pointsToRemove);
	            }
			}

            allLocations.ExceptWith(_missionDataManager.ReservedLocations.Keys);
            
            foreach (var soil in _soilService.Soils)
            {
                if (soil.HasObstacles)
                {
                    allLocations.ExceptWith(soil.TileSoils.Keys);
                }
            }

            firstPriorityLocations = new HashSet<Point>();

			foreach (var tilePair in _missionDataManager.Tiles)
			{
				var tile = tilePair.Value;

				if (tile.IsNeutral)
					continue;

				var tilePoint = tile.Location;

				using (CollectionPool<HashSet<Point>, Point>.Get(out var pointsToAdd))
				{
					tilePoint.GetCircleRangeHashSet(_distanceFromTileMax, pointsToAdd);
					firstPriorityLocations.UnionWith(pointsToAdd);
				}
			}
            
            // Intersecting with allLocations keeps only points that survived every removal, so the
            // preferred set is always a subset of the returned set.
            firstPriorityLocations.IntersectWith(allLocations);

            return allLocations;
        }

    }
}
