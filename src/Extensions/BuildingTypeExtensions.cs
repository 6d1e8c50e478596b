/*
 * Derives two facts from a building type: whether it counts as having an obstacle, and which
 * entity type represents it. Both switches throw ArgumentOutOfRangeException for types they don't
 * list, so a new BuildingType has to be added to each before these helpers accept it.
 */
using System;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Extensions
{
    public static class BuildingTypeExtensions
    {
        public static bool IsVault(this BuildingType type)
        {
            return type == BuildingType.Vault;
        }

        /// <summary>
        /// Soil, Tower and Undefined are not listed, so asking about them throws rather than
        /// returning false. Only Road returns false.
        /// </summary>
        public static bool HasObstacle(this BuildingType type)
        {
            switch (type)
            {
                case BuildingType.Castle:
                case BuildingType.BuildingCastle:
                case BuildingType.Other:
                case BuildingType.Vault:
                case BuildingType.Fence:
                case BuildingType.Village:
                case BuildingType.Wonder:
                    return true;
                case BuildingType.Road:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Castle, Road and most other kinds share the generic Building entity. Only BuildingCastle
        /// and Fence get their own entity types, and Undefined throws.
        /// </summary>
        public static EntityType GetEntityType(this BuildingType buildingType)
        {
            switch (buildingType)
            {
                case BuildingType.BuildingCastle:
                    return EntityType.BuildingCastle;
                case BuildingType.Fence:
                    return EntityType.FencePart;
                case BuildingType.Castle:
                case BuildingType.Road:
                case BuildingType.Other:
                case BuildingType.Vault:
                case BuildingType.Soil:
                case BuildingType.Tower:
                case BuildingType.Village:
                case BuildingType.Wonder:
                    return EntityType.Building;
                case BuildingType.Undefined:
                default:
                    throw new ArgumentOutOfRangeException(nameof(buildingType), buildingType, null);
            }
        }
    }
}
