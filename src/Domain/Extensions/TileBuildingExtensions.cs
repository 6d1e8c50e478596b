/*
 * Resolves a tile building's model by looking up its BuildingCode in the game data's building
 * collection.
 */
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Extensions
{
    public static class TileBuildingExtensions
    {
        public static IBuildingModel GetBuildingModel(this TileBuildingModel building, IGameDataManager gameDataManager)
        {
            var buildingModel = gameDataManager.Buildings.GetItem(building.BuildingCode);
            return buildingModel;
        }
    }
}
