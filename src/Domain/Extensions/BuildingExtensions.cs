/*
 * Resolves which prefab name a building or tile building uses, and which prefab code to summon at
 * a map point. Prefab names come from a building model's prefab models, each mapping rotations to
 * names, while roads always use the fixed name "RoadPart". Summoning first looks for a road part
 * at the target point. If one is found, the count and layout of its sides choose a summon position
 * and its rotation is reused; otherwise the center position with Rotation0 is used. Missing data
 * surfaces as KeyNotFoundException or as the exceptions thrown by Single and First.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Environments;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Extensions
{
    public static class BuildingExtensions
    {
        /// <summary>
        /// True for both InConstruction and InConstructionDestroyed, so a building in either state
        /// counts as being built.
        /// </summary>
        public static bool IsInConstruction(this IBuilding building)
        {
            return building.CurrentBuildingState == BuildingState.InConstruction ||
                   building.CurrentBuildingState == BuildingState.InConstructionDestroyed;
        }
        
        public static BuildingPrefabModel GetBuildingPrefabModel(this IBuildingModel buildingModel, string buildingPrefabCode)
        {
            // Single throws when no prefab model, or more than one, has the code, so codes must be
            // unique within a building model.
            return buildingModel.BuildingPrefabs.Single(x => x.Code == buildingPrefabCode);
        }
        
        public static string GetBuildingPrefabName(this ITileBuilding building)
        {
            // Delegates to the model-based overload below, using the building's own model and tile
            // building data.
            return GetBuildingPrefabName(building.BuildingModel, building.TileBuilding);
        }

        public static string GetBuildingDefaultPrefabName(this IBuilding building)
        {
            // The first prefab model in list order is the default; an empty list is reported with
            // the building code before any lookup happens.
            var buildingPrefabCode = building.BuildingModel.BuildingPrefabs.FirstOrDefault();
            if (buildingPrefabCode == null)
            {
                throw new KeyNotFoundException($"Missing building prefabs for {building.BuildingModel.GetBuildingCodeString()} in the Buildings.YAML");
            }

            // Only the unrotated entry is read, and unlike the overload below there is no check
            // here that Rotation0 exists or is set.
            return buildingPrefabCode.Prefabs[Rotation.Rotation0];
        }
        
        public static string GetBuildingPrefabName(this IBuildingModel buildingModel, TileBuilding tileBuildingModel)
        {
            // Roads skip the prefab table entirely, so the tile building's prefab code and
            // rotation are ignored for them.
            if (buildingModel.Type == BuildingType.Road)
            {
                return "RoadPart";
            }
            else
            {
                var buildingPrefabModel = GetBuildingPrefabModel(buildingModel, tileBuildingModel.BuildingPrefabCode);
                var rotation = tileBuildingModel.Rotation;
                // A rotation counts as missing both when it has no entry and when its entry is the
                // placeholder "TBD"; either case throws with the building code, prefab code and
                // rotation.
                if (!buildingPrefabModel.Prefabs.ContainsKey(rotation) ||
                    buildingPrefabModel.Prefabs[rotation] == "TBD")
                {
                    throw new KeyNotFoundException($"PC={tileBuildingModel.BuildingCode} BPC={tileBuildingModel.BuildingPrefabCode} MISSING rotation='{rotation}'!");
                }
                return buildingPrefabModel.Prefabs[rotation];
            }
        }

        public static TileBuilding GenerateTileBuildingToSummon(this IBuildingModel<string> buildingModel, Point location, IMissionDataManager missionDataManager)
        {
            TileBuilding tileBuildingToSummon;
            // Linear scan over all road parts; if several share the point, the first one
            // enumerated wins.
            var roadPart = missionDataManager.RoadParts.Values.FirstOrDefault(x => x.Location == location);
            if (roadPart != null)
            {
                tileBuildingToSummon = GenerateTileBuildingModelOnRoad(buildingModel, roadPart);
            }
            else
            {
                // No road at the point, so the center variant is used with no rotation.
                var buildingPrefabCode = GetBuildingPrefabCode(buildingModel, SummonPosition.Center);
                tileBuildingToSummon = new TileBuilding(buildingModel.Code, buildingPrefabCode, Rotation.Rotation0);
            }

            return tileBuildingToSummon;
        }

        /// <summary>
        /// Returns true at the first plugin whose looked-up type matches; a null or empty plugin
        /// list returns false without touching gameDataManager.
        /// </summary>
        public static bool HasPluginOfType(this IBuildingModel buildingModel, PluginType pluginType, IGameDataManager gameDataManager)
        {
            var plugins = buildingModel.Plugins;
            if (!plugins.IsNullOrEmpty())
            {
                foreach (var pluginCode in plugins)
                {
                    var plugin = gameDataManager.Plugins.GetItem(pluginCode);

                    if (plugin.Type == pluginType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static TileBuilding GenerateTileBuildingModelOnRoad(IBuildingModel<string> buildingModel, RoadPart roadPart)
        {
            // The number of connected sides picks the variant. One side gives Center, three give
            // OneSide, and any other count, including 0 or 4, gives Corner.
            var connections = roadPart.BuildingModel.Sides;
            SummonPosition summonPosition;
            switch (connections.Length)
            {
                case 1:
                    summonPosition = SummonPosition.Center;
                    break;
                case 2:
                    // Two sides whose values differ by exactly 2 (for example 1 and 3) give
                    // TwoSides; any other pair, such as 1 and 2 or 0 and 3, gives Curved. Abs
                    // makes the order of the two sides irrelevant.
                    summonPosition = Math.Abs(connections[1] - connections[0]) == 2
                        ? SummonPosition.TwoSides
                        : SummonPosition.Curved;
                    break;
                case 3:
                    summonPosition = SummonPosition.OneSide;
                    break;
                default:
                    summonPosition = SummonPosition.Corner;
                    break;
            }

            var buildingPrefabCode = GetBuildingPrefabCode(buildingModel, summonPosition);
            // The road part's rotation is copied, so the summoned prefab is turned the same way as
            // the road under it.
            var tileBuilding = new TileBuilding(buildingModel.Code, buildingPrefabCode, roadPart.TileBuilding.Rotation);

            return tileBuilding;
        }

        public static string GetBuildingPrefabCode(IBuildingModel<string> buildingModel, SummonPosition summonPosition)
        {
            // First throws InvalidOperationException when no prefab model lists the position. The
            // check below only catches a matching prefab model whose Code is null or empty.
            var buildingPrefabCode = buildingModel.BuildingPrefabs.First(x => x.SummonPositions.Contains(summonPosition));
            if (string.IsNullOrEmpty(buildingPrefabCode.Code))
            {
                throw new KeyNotFoundException($"Missing summon position {summonPosition} for {buildingModel.Code} in the Buildings.YAML!");
            }
            
            return buildingPrefabCode.Code;
        }
    }
}
