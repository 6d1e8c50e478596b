/*
 * Places side buildings on map tiles. LocationIsSuitable rejects a location and finds a matching
 * side set and rotation for it, and CreateSideBuildingSpawnInfo then turns that match into spawn
 * data. The caller must feed the out values of the first method into the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Extensions;

namespace Orx.Core.Domain.Helpers
{
    public static class SideBuildingHelper
    {
        /// <summary>
        /// The location is rejected when it lies on a tile of a lake soil that has obstacles.
        /// Otherwise the first side set whose sides match in some rotation wins, so the order of
        /// sideSets decides ties.
        /// </summary>
        public static bool LocationIsSuitable(Point location, List<Soil> soils, SideSetModel[] sideSets, GroundType[] sides, out SideSetModel matchedSideSet, out Rotation matchedRotation)
        {
            // On a false result the out values stay at their defaults and must not be used.
            matchedSideSet = default;
            matchedRotation = default;
            foreach (var soil in soils)
            {
                // Only soils that are both Lake and have obstacles can block the location. Other
                // soils never reject it here.
                if (!soil.HasObstacles)
                {
                    continue;
                }

                if (soil.GroundType != GroundType.Lake)
                {
                    continue;
                }

                if (soil.TileSoils.Keys.Contains(location))
                {
                    return false;
                }
            }

            foreach (var sideSet in sideSets)
            {
                if (sideSet.Sides.TileSidesMatch(sides, out var rotation))
                {
                    matchedSideSet = sideSet;
                    matchedRotation = rotation;
                    return true;
                }
            }

            return false;
        }

        public static SideBuildingSpawnInfo CreateSideBuildingSpawnInfo(SideBuildingSettingsModel sideBuilding, SideSetModel matchedSideSetModel, Rotation matchedRotation, Point location, GroundType[] locationSides, Random random, IGameDataManager gameDataManager)
        {
            // One building code is drawn from the settings using the caller's Random, so a seeded
            // Random gives a repeatable choice.
            var buildingCode = sideBuilding.BuildingCodes.OrderByRandom(random).First();
            var tileBuilding = CreateTileBuilding(buildingCode, matchedSideSetModel, matchedRotation, gameDataManager);
            var barrierSpawnInfo = new SideBuildingSpawnInfo(tileBuilding, location, sideBuilding.IsHidden, locationSides);
            return barrierSpawnInfo;
        }

        /// <summary>
        /// The prefab is picked from the building model together with the side set's
        /// SummonPosition. The matched rotation is passed to the TileBuilding unchanged.
        /// </summary>
        private static TileBuilding CreateTileBuilding(string buildingCode, SideSetModel sideSetModel, Rotation rotation, IGameDataManager gameDataManager)
        {
            var buildingModel = gameDataManager.Buildings.GetItem(buildingCode);
            var buildingPrefabCode = BuildingExtensions.GetBuildingPrefabCode(buildingModel, sideSetModel.SummonPosition);
            return new TileBuilding(buildingModel.Code, buildingPrefabCode, rotation);
        }
    }
}
