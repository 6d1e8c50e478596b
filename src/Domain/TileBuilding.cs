/*
 * Holds which building and prefab stand on a tile and the rotation used to place them.
 */
using System.Collections.Generic;
using Orx.Core.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;

namespace Orx.Core.Domain
{
    public class TileBuilding : BaseEntity
    {
        public string BuildingCode { get; }
        public string BuildingPrefabCode { get; }
        public Rotation Rotation { get; }
        public HashSet<Guid> PreselectedCardCodes { get; }

        /// <summary>
        /// The tile's rotation is combined with the model's prefab rotation index, so the stored
        /// rotation already includes the prefab offset.
        /// </summary>
        public TileBuilding(TileBuildingModel tileBuildingModel, Rotation rotation)
            : this(tileBuildingModel.BuildingCode, 
                tileBuildingModel.BuildingPrefabCode,
                rotation.Rotate(tileBuildingModel.BuildingPrefabRotationIndex))
        {
        }

        public TileBuilding(string buildingCode, string buildingPrefabCode, Rotation rotation, HashSet<Guid> preselectedCardCodes = null)
        {
            this.BuildingCode = buildingCode;
            this.BuildingPrefabCode = buildingPrefabCode;
            this.Rotation = rotation;
            // Stays null when no preselection is given.
            this.PreselectedCardCodes = preselectedCardCodes;
        }
    }
}
