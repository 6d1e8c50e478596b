/*
 * Places and tracks the mission's Orx boss when the mission defines one. The constructor reserves
 * the locations around the boss spawn corner. Start registers the service with the mission
 * messenger and listens for the boss awakening. The messenger's mission-init callback then spawns
 * the boss unit and starts watching damage ticks, so the order is constructor, Start, then
 * OnMissionInit. Awakening gives the spawn reservation back for regular bosses, and a damage tick
 * that finds the unit dead reports the defeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;
using UnityEngine.Pool;
using Random = System.Random;

namespace Orx.Core.Domain.Services
{
    public class BossService : BaseEntity, IOnMissionInitConsumer
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly SoilService _soilService;
        private readonly OrxService _orxService;
        private readonly PathService _pathService;
        private readonly CastleService _castleService;
        private readonly ReserveLocationService _reserveLocationService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly OrxPortalService _orxPortalService;
        private readonly TileService _tileService;
        public Corner SpawnCorner { get; }
        public IOrxBossUnit BossUnit { get; private set; }
        public OrxBossModel BossModel { get; }

        /// <summary>
        /// Set only when the mission has a boss model. When it is false, the constructor leaves
        /// every dependency null, so Start does nothing and the position searches must not be
        /// called.
        /// </summary>
        public bool HasBoss { get; }

        public BossService(MissionMessenger missionMessenger, OrxService orxService, SoilService soilService, PathService pathService, CastleService castleService, ReserveLocationService reserveLocationService, IMissionDataManager missionDataManager, OrxPortalService orxPortalService, TileService tileService)
        {
            if (missionDataManager.Mission.BossModel == null)
            {
                return;
            }

            HasBoss = true;
            _missionMessenger = missionMessenger;
            _soilService = soilService;
            _orxService = orxService;
            _pathService = pathService;
            _castleService = castleService;
            _reserveLocationService = reserveLocationService;
            _missionDataManager = missionDataManager;
            _orxPortalService = orxPortalService;
            _tileService = tileService;
            BossModel = _missionDataManager.Mission.BossModel;
            SpawnCorner = _missionDataManager.Mission.BossSpawnLocation;

            // Every location connected to the spawn corner is reserved so that other placements
            // avoid it; OnBossAwakened releases these locations again, but only for regular
            // bosses.
            foreach (Point location in SpawnCorner.GetConnectedLocation())
            {
                _reserveLocationService.ReserveLocation(location);
            }
        }

        /// <summary>
        /// Registers the service as an IOnMissionInitConsumer and subscribes to the awakening
        /// event; a mission without a boss skips both.
        /// </summary>
        public void Start()
        {
            if (!HasBoss)
            {
                return;
            }

            Register();
            _missionMessenger.OnBossAwakened += OnBossAwakened;
        }

        public bool HavePlayerTileOnLocations(HashSet<Point> locations)
        {
            // Vault tiles are removed from the player's tiles, so a location that holds only a
            // vault does not count. An empty set of locations returns false.
            IEnumerable<Point> playerTilesWithoutVault = _missionDataManager.Tiles.Keys.Except(_missionDataManager.Vaults.Keys);
            return locations.Any(x => playerTilesWithoutVault.Contains(x));
        }
        
        /// <summary>
        /// Candidates are the points inside any tower's attack range or any camp's aggro range,
        /// with ranges truncated to int, minus lockedLocation and minus points off the map. A
        /// candidate qualifies if its path cost is 1 or it is a center of a non-blocking soil. One
        /// qualifying point is returned at random, or null if none exist.
        /// </summary>
        public Point? GetFreePositionOnSpawnUnit(IEnumerable<Point> lockedLocation = null)
        {
            var towerLocations = _castleService.Towers.SelectMany(x => x.Location.GetCircleRange((int) x.GetAttributeValue<float>(AttributeEnum.AttackRange)));
            var campLocations = _missionDataManager.Camps.Values.SelectMany(x => x.Location.GetCircleRange((int) x.GetAttributeValue<float>(AttributeEnum.AgrRange)));
 
            var blockedLocations = new HashSet<Point>(towerLocations.Union(campLocations));
            if (lockedLocation != null)
            {
                blockedLocations.ExceptWith(lockedLocation);
            }

            MapModel map = _missionDataManager.Mission.Map;
            // A point is on the map while |X| < XLength and |Y| < YLength. With XLength 10, X
            // values from -9 to 9 stay, and 10 or -10 are dropped.
            var outOfMapPoints = blockedLocations.Where(location => Math.Abs(location.X) >= map.XLength || Math.Abs(location.Y) >= map.YLength).ToArray();
            blockedLocations.ExceptWith(outOfMapPoints);
            
            Point[] freeLocations = blockedLocations.Where(x => _pathService.CostField.GetCostOnCentralPointPosition(x) == 1 || _soilService.Soils.Where(s => !s.IsBlocker).Any(y => y.Centers.Contains(x))).ToArray();
            if (freeLocations.Length == 0)
            {
                return null;
            }

            // A fresh unseeded Random is used, so repeated calls on the same state can return
            // different points.
            freeLocations.Shuffle(new Random());
            return freeLocations.First();

        }

        /// <summary>
        /// Searches outward from the player's tiles, one ring at a time, for a corner whose
        /// connected locations all avoid player tiles, reserved locations and lockedLocation. Each
        /// ring's frontier is shuffled, so the choice among equally near corners is random.
        /// </summary>
        public Corner GetFreePositionOnEvenSizeBoss(IEnumerable<Point> lockedLocation = null)
        {
            HashSet<Point> playerTiles = _tileService.GetPlayerTileLocations();
            HashSet<Point> blockedLocations = new HashSet<Point>(playerTiles.Union(_missionDataManager.ReservedLocations.Keys));
            if (lockedLocation != null)
            {
                blockedLocations.UnionWith(lockedLocation);
            }

            Point[] finaledPointsToComeBack = playerTiles.ToArray();
            HashSet<Point> allCheckedPoints = new HashSet<Point>();

            MapModel map = _missionDataManager.Mission.Map;
            // This is the loop bound. With XLength 10 and YLength 8 it is (10 + 8)^2 = 324, and
            // the search stops once the blocked set holds more than 324 points.
            double allMapPointsCount = Math.Pow(map.XLength + map.YLength, 2);
            
            while (blockedLocations.Count - 1 < allMapPointsCount && finaledPointsToComeBack.Length > 0) 
            {
                finaledPointsToComeBack.Shuffle(new Random());
                foreach (Point finalPointToCheck in finaledPointsToComeBack)
                {
                    foreach (Point point in finalPointToCheck.GetNeighbours())
                    {
                        // The check is made on the neighbour itself, so neighbours lying off the
                        // map are skipped.
                        bool isOutOfMap = Math.Abs(point.X) >= map.XLength || Math.Abs(point.Y) >= map.YLength;
                        if (isOutOfMap)
                        {
                            continue;
                        }

                        allCheckedPoints.Add(point);
                        if (blockedLocations.Contains(point))
                        {
                            continue;
                        }

                        // The method returns the first fully unblocked corner it finds, so a
                        // nearer ring is always preferred over a farther one.
                        foreach (Corner corner in point.GetCorners())
                        {
                            Point[] connectedLocations = corner.GetConnectedLocation();
                            bool isFreePosition = connectedLocations.All(x => !blockedLocations.Contains(x));
                            if (!isFreePosition)
                            {
                                continue;
                            }

                            return corner;
                        }
                    }
                }

                // When a ring fails, its points become blocked and the neighbours checked in this
                // pass, blocked ones included, form the next frontier.
                blockedLocations.UnionWith(finaledPointsToComeBack);
                finaledPointsToComeBack = allCheckedPoints.ToArray();
                allCheckedPoints.Clear();
            }

            return null;
        }

        public void Register()
        {
            _missionMessenger.Register(this);
        }

        /// <summary>
        /// The boss unit exists only from this point on, which is why DamageTickEnded is subscribed
        /// here, after BossUnit is set.
        /// </summary>
        public void OnMissionInit()
        {
            BossUnit = _orxService.SpawnOrxBoss(BossModel, this, _orxPortalService);
            _missionMessenger.OnDamageTickEnded += DamageTickEnded;
        }

        private void DamageTickEnded(object sender, EventArgs e)
        {
            if (!HasBoss)
            {
                return;
            }
            
            if (BossUnit.AliveState == AliveState.Dead)
            {
                _missionMessenger.BossDefeated();
            }
        }

        private void OnBossAwakened()
        {
            BossType locationOfOrx = BossModel.Type;
            // Only regular bosses release the spawn-corner reservation made in the constructor;
            // other boss types keep those locations reserved.
            if (locationOfOrx == BossType.Regular)
            {
                foreach (Point location in SpawnCorner.GetConnectedLocation())
                {
                    _reserveLocationService.ReleaseLocation(location);
                }
            }

            // Unsubscribing inside the handler makes it run at most once.
            _missionMessenger.OnBossAwakened -= OnBossAwakened;
        }
    }
}
