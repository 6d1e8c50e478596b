/*
 * Builds the soil layout of a mission map once, inside the constructor, using one random generator
 * seeded with the mission seed. It marks tiles outside a central circle and around wave spawn
 * locations as dead soil and reserves tiles around a boss. It then places forest, mountain and
 * lake soils from shared pools of free centers and borders, and each soil removes what it claims
 * from those pools. An optional decoration soil comes last. Random paths from villages and vaults
 * are kept clear of main soils, and tiles beyond the circle are sent to the fog service as
 * permanently fogged.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class SoilService
    {
        #region Constants

        /// <summary>
        /// Square range around each wave spawn location that GetDeadCenters adds to the dead tiles,
        /// even when those tiles lie inside the central circle.
        /// </summary>
        private const int DeadSoilUnderSpawnPointRange = 1;
        /// <summary>
        /// Circle radius around each wave spawn location that GetVoidLocations keeps free of main
        /// soils.
        /// </summary>
        private const int SpawnPointsVoidRange = 2;
        private const string DeadSoilCode = "dead_soil";
        /// <summary>
        /// Passed to GetTilePointsInside, so tiles this close to the map edge are left out of both
        /// the dead tiles and the permanently fogged set.
        /// </summary>
        private const int DeadSoilOffsetFromMapBoundary = 1;
        /// <summary>
        /// Subtracted from the shortest map side to get the circle radius for main soils. With a
        /// shortest side of 12, main soils may only use points within radius 11 of the center.
        /// </summary>
        private const int CircleOffsetFromMapBoundary = 1;
        /// <summary>
        /// Circle radius around each start tile of the mission's start location that is kept free
        /// of main soils.
        /// </summary>
        private const int StartLocationsVoidRange = 2;

        #endregion

        #region Private properties

        /// <summary>
        /// Assigned by GenerateAndAddDeadSoil only when the dead soil is actually created. For a
        /// final boss that method runs a second time, so this field then refers to the soil around
        /// the boss, and AddDeadSoil adds to that soil.
        /// </summary>
        private Soil _deadSoil;

        #endregion

        #region Public properties

        /// <summary>
        /// Filled once in the constructor by GetDeadCenters and not changed afterwards by this
        /// class.
        /// </summary>
        public HashSet<Point> DeadLocations { get; }

        public List<Soil> Soils { get; } = new List<Soil>(6);

        /// <summary>
        /// Union of the BlockedLocations of each main soil whose IsBlocker is set. Dead, boss and
        /// decoration soils are never added here.
        /// </summary>
        public HashSet<Point> BlockedLocations { get; } = new HashSet<Point>();

        #endregion

        #region Constructors

        public SoilService(MissionMessenger missionMessenger, FogService fogService, WaveService waveService, IMissionDataManager missionDataManager,
            IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, IAntiDecorationObserver antiDecorationObserver)
        {
            var mission = missionDataManager.Mission;
            var spawnLocations = waveService.WavePartSpawnLocations;
            var vaultSpawnPoints = missionDataManager.Mission.VaultSpawnPoints;
            var villageSpawnPoints = missionDataManager.Mission.VillageSpawnPoints;
            var voidLocations = GetVoidLocations(missionDataManager, gameDataManager, waveService.WavePartSpawnLocations, vaultSpawnPoints, villageSpawnPoints);
            // Every random choice in this constructor and in the soils it creates comes from this
            // one generator. Reordering the calls below therefore changes every later choice for
            // the same seed.
            var rnd = new Random(mission.Seed);
            var subBiome = mission.SubBiome;
            var mapShortestSideLength = mission.Map.GetShortestSideLength();
            var allTilePointsWithBorderOffset = mission.Map.GetTilePointsInside(DeadSoilOffsetFromMapBoundary);

            // The borders and centers of the village paths are later excluded from the pools for
            // every main soil, so those routes stay passable.
            GenerateOrxPaths(villageSpawnPoints, rnd, out var passableBordersOrxPath, out var passableCentersOrxPath);

            // The pool starts as the circle around the map center. GetDeadCenters reads it before
            // any removal, so dead tiles are exactly the tiles outside this circle plus the spawn
            // squares.
            var availableCenters = GetPointsInsideCenterCircle(mapShortestSideLength - CircleOffsetFromMapBoundary);

            DeadLocations = GetDeadCenters(allTilePointsWithBorderOffset, availableCenters, spawnLocations);

            // The dead soil draws from DeadLocations, a separate pool, and runs before the boss
            // and main soils so that it consumes its random values first.
            GenerateAndAddDeadSoil(missionMessenger, gameDataManager, obstacleObserver, rnd, DeadLocations, antiDecorationObserver);

            if (mission.BossModel != null)
            {
                PrepareBossStartLocation(mission, missionMessenger, gameDataManager, obstacleObserver, rnd, out var bossAvailableSpawnLocations, antiDecorationObserver);

                // Boss tiles leave the main pool even when no boss soil was created for them.
                availableCenters.ExceptWith(bossAvailableSpawnLocations);
            }

            HashSet<Point> decorAvailableCenters = null;
            SoilModel decorationSoilModel = null;

            if (!string.IsNullOrEmpty(subBiome.DecorationSoilCode) && subBiome.DecorationMapSoil != null)
            {
                decorationSoilModel = gameDataManager.Soils.GetItem(subBiome.DecorationSoilCode);
                // This snapshot is taken after the boss tiles are removed but before void
                // locations and village paths are removed, so decoration may still cover those
                // tiles.
                decorAvailableCenters = new HashSet<Point>(availableCenters);
            }

            availableCenters.ExceptWith(voidLocations);
            availableCenters.ExceptWith(passableCentersOrxPath);

            // Soil sizes are derived from the pool size after void and path tiles have been
            // removed.
            var soilsToGenerate = GenerateMainSoils(mission.Map, subBiome, availableCenters.Count, gameDataManager);

            var availableBordersOrxPath = GetAvailableBorders(availableCenters, passableBordersOrxPath);

            // Vault paths are not removed from the shared pools. They are only subtracted per soil
            // below, and only for soils without AvoidPlayerTileRange.
            GenerateVaultPaths(vaultSpawnPoints.Select(x => x.Location), rnd, out var passableBordersPath, out var passableCentersPath);

            // Soils are placed in ascending RequiredSquare order, so the smallest soil picks first
            // from the fullest pools.
            foreach (var soilToGenerate in soilsToGenerate.OrderBy(x => x.RequiredSquare))
            {
                Soil soil;

                // A soil that has AvoidPlayerTileRange set receives the shared pools directly and
                // may cover vault paths. Every other soil receives copies with the vault path
                // tiles removed.
                if (soilToGenerate.SoilModel.AvoidPlayerTileRange != null)
                {
                    soil = new Soil(missionMessenger, gameDataManager, rnd, soilToGenerate, availableBordersOrxPath, availableCenters, obstacleObserver, antiDecorationObserver);
                }
                else
                {
                    var centersForPathsGenerating = new HashSet<Point>(availableCenters.Except(passableCentersPath));
                    var bordersForPathsGenerating = new HashSet<Border>(availableBordersOrxPath.Except(passableBordersPath));

                    soil = new Soil(missionMessenger, gameDataManager, rnd,
                        soilToGenerate, bordersForPathsGenerating, centersForPathsGenerating, obstacleObserver, antiDecorationObserver);
                }

                // Removing the claimed borders and centers keeps later soils from overlapping this
                // one. In the copy branch the soil worked on copies, so the removal has to happen
                // here on the shared pools.
                availableBordersOrxPath.ExceptWith(soil.Borders);
                availableCenters.ExceptWith(soil.Centers);

                Soils.Add(soil);

                if (soil.IsBlocker)
                {
                    BlockedLocations.UnionWith(soil.BlockedLocations);
                }

                // When the decoration soil avoids structures, it loses either the blocked tiles of
                // this soil or, if there are none, its centers plus every point of its borders.
                if (decorationSoilModel != null && decorationSoilModel.AvoidStructures)
                {
                    if (soil.BlockedLocations != null)
                    {
                        decorAvailableCenters.ExceptWith(soil.BlockedLocations);

                        // The blocked tiles replace the center and border removal below for this
                        // soil.
                        continue;
                    }

                    decorAvailableCenters.ExceptWith(soil.Centers);

                    foreach (var border in soil.Borders)
                    {
                        decorAvailableCenters.ExceptWith(border.GetPoints());
                    }
                }
            }

            // Nothing is generated when decorAvailableCenters is still null, which is the case
            // when no decoration soil was configured.
            GenerateAndAddDecorSoil(missionMessenger, gameDataManager, subBiome, obstacleObserver, rnd, decorAvailableCenters, decorationSoilModel, antiDecorationObserver);

            // Uses the full shortest side as the radius, one more than the soil circle. For a
            // shortest side of 12, tiles between radius 11 and 12 become dead but are not fogged.
            AdjustFog(fogService, allTilePointsWithBorderOffset, mapShortestSideLength);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Passes the location to every soil, dead and decoration soils included, with the third
        /// argument fixed to false.
        /// </summary>
        public void ClearTile(Point location, bool hasStructure = false)
        {
            foreach (var soil in Soils)
            {
                soil.ClearTile(location, hasStructure, false);
            }
        }

        /// <summary>
        /// Force-clears the location in every soil in Soils, not only in decoration soils.
        /// </summary>
        public void ClearDecorationSoils(Point location)
        {
            foreach (var soil in Soils)
            {
                soil.ForceClearTile(location);
            }
        }

        /// <summary>
        /// Each location is first force-cleared from every soil whose Id differs from _deadSoil,
        /// and then the whole set is added to _deadSoil, so a tile ends up belonging to the dead
        /// soil alone.
        /// </summary>
        public void AddDeadSoil(HashSet<Point> locations)
        {
            foreach (var location in locations)
            {
                foreach (var soil in Soils)
                {
                    if (soil.Id != _deadSoil.Id)
                    {
                        soil.ForceClearTile(location);
                    }
                }
            }

            _deadSoil.Add(locations);
        }

        public HashSet<Point> GetAllBorderLocations(bool ignoreSoilsWithoutObstacles = false)
        {
            var locations = new HashSet<Point>();

            // Soils without obstacles are skipped only when the flag asks for it.
            foreach (var soil in Soils)
            {
                if (ignoreSoilsWithoutObstacles && !soil.HasObstacles)
                {
                    continue;
                }

                locations.UnionWith(soil.Borders.SelectMany(x => x.GetPoints()));
            }

            return locations;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Uses a fixed MapSoilModel instead of map data. The pool is a copy, so the caller's set,
        /// for example DeadLocations, is left untouched.
        /// </summary>
        private void GenerateAndAddDeadSoil(MissionMessenger missionMessenger, IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, Random rnd, HashSet<Point> deadCenters, IAntiDecorationObserver antiDecorationObserver)
        {
            var mapSoilModel = new MapSoilModel(100, 2, 99);
            var soilModel = gameDataManager.Soils.GetItem(DeadSoilCode);
            var availableCenters = new HashSet<Point>(deadCenters);

            // If TryCreateSoilToGenerate fails, nothing is added and _deadSoil keeps its previous
            // value.
            if (SoilHelper.TryCreateSoilToGenerate(mapSoilModel, soilModel, out var deadSoilToGenerate, availableCenters.Count))
            {
                var bordersByCenters = GetBordersByCenters(availableCenters);

                _deadSoil = new Soil(missionMessenger, gameDataManager, rnd, deadSoilToGenerate, bordersByCenters, availableCenters, obstacleObserver, antiDecorationObserver);

                Soils.Add(_deadSoil);
            }
        }
        private void PrepareBossStartLocation(Mission mission, MissionMessenger missionMessenger, IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, Random rnd, out HashSet<Point> availableBossSpawnLocations, IAntiDecorationObserver antiDecorationObserver)
        {
            var bossSpawnLocation = mission.BossSpawnLocation;

            // The pool is every location connected to the corners around the boss spawn location,
            // and it is returned so the constructor can remove it from the main pool.
            availableBossSpawnLocations = new HashSet<Point>(bossSpawnLocation.GetNeighborCorners().SelectMany(x => x.GetConnectedLocation()));

            // Any boss type other than Regular and Final gets no soil, but its tiles are still
            // reserved.
            switch (mission.BossModel.Type)
            {
                case BossType.Regular:

                    var bossSoilName = mission.BossModel.SpawnPlaceSoilName;

                    GenerateAndAddBossSoil(missionMessenger, gameDataManager, obstacleObserver, rnd, availableBossSpawnLocations, bossSoilName, antiDecorationObserver);

                    break;

                case BossType.Final:

                    GenerateAndAddDeadSoil(missionMessenger, gameDataManager, obstacleObserver, rnd, availableBossSpawnLocations, antiDecorationObserver);

                    break;
            }
        }

        /// <summary>
        /// A null or empty soil code skips the boss soil entirely. Otherwise it follows the same
        /// steps as dead soil, with its own fixed MapSoilModel.
        /// </summary>
        private void GenerateAndAddBossSoil(MissionMessenger missionMessenger, IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, Random rnd, HashSet<Point> availableLocations, string soilCode, IAntiDecorationObserver antiDecorationObserver)
        {
            if (string.IsNullOrEmpty(soilCode))
            {
                return;
            }

            var mapSoilModel = new MapSoilModel(100, 1, 99);
            var soilModel = gameDataManager.Soils.GetItem(soilCode);

            if (SoilHelper.TryCreateSoilToGenerate(mapSoilModel, soilModel, out var bossSoilToGenerate, availableLocations.Count))
            {
                var bordersByCenters = GetBordersByCenters(availableLocations);
                var bossSoil = new Soil(missionMessenger, gameDataManager, rnd, bossSoilToGenerate, bordersByCenters, availableLocations, obstacleObserver, antiDecorationObserver);

                Soils.Add(bossSoil);
            }
        }

        /// <summary>
        /// Returns without effect when there is no decoration map soil or no pool. The pool is
        /// passed to the soil without being copied.
        /// </summary>
        private void GenerateAndAddDecorSoil(MissionMessenger missionMessenger, IGameDataManager gameDataManager, MissionSubBiome subBiome, ObstacleObserver obstacleObserver, Random rnd, HashSet<Point> decorAvailableCenters, SoilModel decorationSoilModel, IAntiDecorationObserver antiDecorationObserver)
        {
            if (subBiome.DecorationMapSoil != null &&
                decorAvailableCenters != null &&
                SoilHelper.TryCreateSoilToGenerate(subBiome.DecorationMapSoil, decorationSoilModel, out var decorSoilToGenerate, decorAvailableCenters.Count))
            {
                var decorationBorders = GetBordersByCenters(decorAvailableCenters);
                var decorSoil = new Soil(missionMessenger, gameDataManager, rnd, decorSoilToGenerate, decorationBorders, decorAvailableCenters, obstacleObserver, antiDecorationObserver);

                Soils.Add(decorSoil);
            }
        }

        /// <summary>
        /// Gives every border between two free centers, minus the village path borders.
        /// </summary>
        private HashSet<Border> GetAvailableBorders(HashSet<Point> availableCenters, HashSet<Border> passableBorders)
        {
            var availableBorders = GetBordersByCenters(availableCenters);

            availableBorders.ExceptWith(passableBorders);

            return availableBorders;
        }

        /// <summary>
        /// Each ordered pair of centers is tested with Border.IsValid, so the work grows with the
        /// square of the set size: 100 centers mean 10,000 checks.
        /// </summary>
        private HashSet<Border> GetBordersByCenters(HashSet<Point> availableCenters)
        {
            var borders = new HashSet<Border>();

            foreach (var location1 in availableCenters)
            {
                foreach (var location2 in availableCenters)
                {
                    if (Border.IsValid(location1, location2))
                    {
                        borders.Add(new Border(location1, location2));
                    }
                }
            }

            return borders;
        }

        /// <summary>
        /// Each of the three soil kinds is added only when the sub-biome names a code for it and
        /// TryCreateSoilToGenerate succeeds for the pool size. The result can therefore hold zero
        /// to three entries.
        /// </summary>
        private static List<SoilToGenerate> GenerateMainSoils(MapModel map, MissionSubBiome subBiome, int availableLocationsCount, IGameDataManager gameDataManager)
        {
            var soilsToGenerate = new List<SoilToGenerate>();

            if (!string.IsNullOrEmpty(subBiome.ForestSoilCode) &&
                SoilHelper.TryCreateSoilToGenerate(map.ForestSoil, gameDataManager.Soils.GetItem(subBiome.ForestSoilCode), out var forestSoilToGenerate, availableLocationsCount))
            {
                soilsToGenerate.Add(forestSoilToGenerate);
            }

            if (!string.IsNullOrEmpty(subBiome.MountainSoilCode) &&
                SoilHelper.TryCreateSoilToGenerate(map.MountainSoil, gameDataManager.Soils.GetItem(subBiome.MountainSoilCode), out var mountainSoilToGenerate, availableLocationsCount))
            {
                soilsToGenerate.Add(mountainSoilToGenerate);
            }

            if (!string.IsNullOrEmpty(subBiome.LakeSoilCode) &&
                SoilHelper.TryCreateSoilToGenerate(map.LakeSoil, gameDataManager.Soils.GetItem(subBiome.LakeSoilCode), out var lakeSoilToGenerate, availableLocationsCount))
            {
                soilsToGenerate.Add(lakeSoilToGenerate);
            }

            return soilsToGenerate;
        }

        /// <summary>
        /// For each village two paths are drawn, from the map center to the village and from the
        /// village to its spawn point, and they consume random values in that order.
        /// </summary>
        private void GenerateOrxPaths(List<VillageSpawnPoint> villageSpawnPoints, Random rnd,
            out HashSet<Border> passableBordersOrxPath, out HashSet<Point> passableCentersOrxPath)
        {
            passableBordersOrxPath = new HashSet<Border>();
            passableCentersOrxPath = new HashSet<Point>();

            foreach (var sp in villageSpawnPoints)
            {
                var path = GeneratePath(Point.Center, sp.Location, rnd);

                // The first path contributes the borders of each point it passes through, while
                // the second path contributes only what ToBorders derives from the path.
                passableBordersOrxPath.UnionWith(path.SelectMany(x => x.GetBorders()));

                AddPassableCenters(path, ref passableCentersOrxPath);

                path = GeneratePath(sp.Location, sp.OrxSpawnPoint.Location, rnd);

                passableBordersOrxPath.UnionWith(path.ToBorders());

                AddPassableCenters(path, ref passableCentersOrxPath);
            }
        }

        /// <summary>
        /// Paths run from each vault location to the map center. Their borders are all borders of
        /// every path point, not just the borders between consecutive steps.
        /// </summary>
        private void GenerateVaultPaths(IEnumerable<Point> locations, Random rnd, out HashSet<Border> passableBordersPath, out HashSet<Point> passableCentersPath)
        {
            var passableCenters = new HashSet<Point>();

            foreach (var location in locations)
            {
                var path = GeneratePath(location, Point.Center, rnd);

                passableCenters.UnionWith(path);
            }

            passableCentersPath = passableCenters;
            passableBordersPath = new HashSet<Border>(passableCenters.SelectMany(x => x.GetBorders()));
        }

        /// <summary>
        /// Walks the path in the set's enumeration order and adds each middle point of three
        /// consecutive points that lie on one line. Paths with fewer than three points add nothing.
        /// </summary>
        private void AddPassableCenters(HashSet<Point> path, ref HashSet<Point> passableCenters)
        {
            if (path.Count < 3)
            {
                return;
            }

            var counter = 0;
            Point? prevPrevPoint = null;
            Point? prevPoint = null;

            foreach (var p in path)
            {
                if (counter == 0)
                {
                    prevPrevPoint = p;
                }
                else if (counter == 1)
                {
                    prevPoint = p;
                }
                else
                {
                    if (prevPrevPoint == null || prevPoint == null)
                    {
                        throw new ApplicationException("SoilService - AddPassableCenters - Unable to generate ORX path: Invalid path");
                    }

                    if (IsOpposite(prevPrevPoint.Value, prevPoint.Value, p))
                    {
                        passableCenters.Add(prevPoint.Value);
                    }

                    prevPrevPoint = prevPoint;
                    prevPoint = p;
                }

                counter++;
            }
        }

        /// <summary>
        /// True when all three points share X or all share Y. For example (2,3), (2,4), (2,5) gives
        /// true, while (2,3), (2,4), (3,4) gives false.
        /// </summary>
        private bool IsOpposite(Point prevPrevPoint, Point prevPoint, Point point)
        {
            return
                prevPrevPoint.X == prevPoint.X && prevPoint.X == point.X ||
                prevPrevPoint.Y == prevPoint.Y && prevPoint.Y == point.Y;
        }

        /// <summary>
        /// Random walk that stops only on reaching the aim exactly. Visited points are never
        /// revisited, and each step picks uniformly among the remaining candidate neighbours.
        /// </summary>
        private HashSet<Point> GeneratePath(Point startLocation, Point aimLocation, Random rnd)
        {
            var path = new HashSet<Point> { startLocation };
            var neighbours = new List<Point>();

            var nextLocation = startLocation;

            while (nextLocation != aimLocation)
            {
                neighbours.Clear();

                foreach (var p in nextLocation.GetNeighbours())
                {
                    if (path.Contains(p))
                    {
                        continue;
                    }

                    // When the current X is at or past the aim's X, only neighbours with X not
                    // greater are kept, and otherwise only those with X not smaller; Y works the
                    // same way. For example, from (0,0) toward (3,-2) a neighbour must have X >= 0
                    // and Y <= 0.
                    if (nextLocation.X >= aimLocation.X && p.X <= nextLocation.X || nextLocation.X < aimLocation.X && p.X >= nextLocation.X)
                    {
                        if (nextLocation.Y >= aimLocation.Y && p.Y <= nextLocation.Y || nextLocation.Y < aimLocation.Y && p.Y >= nextLocation.Y)
                        {
                            neighbours.Add(p);
                        }
                    }
                }

                // The walk has no candidate left when every allowed neighbour is already on the
                // path.
                if (neighbours.Count == 0)
                {
                    throw new ApplicationException($"Unable to generate ORX path: Invalid spawn point {startLocation}");
                }

                nextLocation = neighbours[rnd.Next(neighbours.Count)];

                path.Add(nextLocation);
            }

            return path;
        }

        private HashSet<Point> GetPointsInsideCenterCircle(int radius)
        {
            return new HashSet<Point>(Point.Center.GetCircleRange(radius));
        }

        /// <summary>
        /// Dead tiles are all inner tiles outside the circle, plus the square around each wave
        /// spawn location, whether or not that square lies inside the circle.
        /// </summary>
        private HashSet<Point> GetDeadCenters(HashSet<Point> allTilePointsWithOffset, HashSet<Point> availableCenters, Point[] orxSpawnLocations)
        {
            var deadCenters = new HashSet<Point>(allTilePointsWithOffset);

            deadCenters.ExceptWith(availableCenters);

            foreach (var orxLocation in orxSpawnLocations)
            {
                var squareRange = orxLocation.GetSquareRange(DeadSoilUnderSpawnPointRange, false);
                deadCenters.UnionWith(squareRange);
            }

            return deadCenters;
        }

        /// <summary>
        /// Permanently fogged tiles are the inner tiles outside the circle whose radius is the full
        /// shortest side.
        /// </summary>
        private void AdjustFog(FogService fogService, HashSet<Point> allTilePointsWithOffset, int mapShortestSideLength)
        {
            var permanentlyFoggedLocation = new HashSet<Point>(allTilePointsWithOffset);

            permanentlyFoggedLocation.ExceptWith(GetPointsInsideCenterCircle(mapShortestSideLength));

            fogService.AddToPermanentlyFoggedLocations(permanentlyFoggedLocation);
        }

        /// <summary>
        /// Collects the tiles that main soils must not use: circles around vault and village spawn
        /// points using each point's own VoidRange, around start tiles, and around wave spawn
        /// locations, plus a final boss corridor.
        /// </summary>
        private static HashSet<Point> GetVoidLocations(IMissionDataManager missionDataManager, IGameDataManager gameDataManager,
            Point[] orxSpawnLocations, List<VaultSpawnPoint> vaultSpawnPoints, List<VillageSpawnPoint> villageSpawnPoints)
        {
            var mission = missionDataManager.Mission;
            var startTiles = gameDataManager.StartLocations.GetItem(mission.StartLocationCode).StartTiles;

            var locations = new HashSet<Point>();

            foreach (var vaultSpawnPoint in vaultSpawnPoints)
            {
                var locationsBasedOnSpawnPoint = vaultSpawnPoint.Location.GetCircleRange(vaultSpawnPoint.VoidRange);
                locations.UnionWith(locationsBasedOnSpawnPoint);
            }

            foreach (var villageSpawnPoint in villageSpawnPoints)
            {
                var locationsBasedOnSpawnPoint = villageSpawnPoint.Location.GetCircleRange(villageSpawnPoint.VoidRange);
                locations.UnionWith(locationsBasedOnSpawnPoint);
            }

            foreach (var startTile in startTiles)
            {
                var locationsBasedOnStartTile = startTile.Point.GetCircleRange(StartLocationsVoidRange);
                locations.UnionWith(locationsBasedOnStartTile);
            }

            foreach (var orxSpawnLocation in orxSpawnLocations)
            {
                var locationsBasedOnOrxSpawnLocation = orxSpawnLocation.GetCircleRange(SpawnPointsVoidRange);
                locations.UnionWith(locationsBasedOnOrxSpawnLocation);
            }

            if (mission.HasBoss && mission.BossModel.Type == BossType.Final)
            {
                var settings = mission.BossModel.Settings;
                // int.Parse throws when a setting is not a whole number.
                var destroyAroundRange = int.Parse(settings["DestroyAroundRange"]);
                var loopCount = int.Parse(settings["FinalPathTileCount"]) + 1;
                var bossLocation = Point.Center;

                // Covers the boss position and FinalPathTileCount further steps in
                // BossWalkDirection. With a count of 3, four squares are added: at the center and
                // after one, two and three steps.
                for (var i = 0; i < loopCount; i++)
                {
                    locations.UnionWith(bossLocation.GetSquareRange(destroyAroundRange, false));

                    bossLocation = bossLocation.GetNeighbour(mission.BossWalkDirection);
                }
            }

            return locations;
        }

        #endregion
    }

    /// <summary>
    /// Immutable input for one Soil: its model, its target size, and the part-count and connection
    /// values copied from the map soil model. RequiredSquare also sets the placement order in the
    /// constructor.
    /// </summary>
    readonly struct SoilToGenerate
    {
        #region Public properties

        public int RequiredSquare { get; }
        public int MinPartCount { get; }
        public int ConnectPercent { get; }
        public SoilModel SoilModel { get; }

        #endregion

        #region Constructors

        public SoilToGenerate(SoilModel soilModel, int requiredSquare, MapSoilModel mapSoilModel)
        {
            SoilModel = soilModel;
            RequiredSquare = requiredSquare;
            MinPartCount = mapSoilModel.MinPartCount;
            ConnectPercent = mapSoilModel.ConnectPercent;
        }

        #endregion
    }
}
