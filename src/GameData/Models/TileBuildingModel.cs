/*
 * Describes one building placed on a tile. Each instance gets its own runtime Guid, and Validate
 * reports missing codes and an out-of-range rotation through logged errors. TileModel calls
 * Validate for each of its buildings, passing its own code and a 1-based building number that
 * appear only in the messages.
 */
using System;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class TileBuildingModel
    {
        /// <summary>
        /// @warning This Code is a runtime code!
        /// It is generated at loading / runtime
        /// and does not have any corresponding meaning 
        /// in the CSV.
        /// </summary>
        public Guid Code { get; }

        public string BuildingCode { get; set; }
        public string BuildingPrefabCode { get; set; }
        public int BuildingPrefabRotationIndex { get; set; } // 0 - 3

        public TileBuildingModel()
        {
            // A new Guid per constructed instance keeps every building's Code distinct, even when
            // two buildings share the same codes.
            Code = Guid.NewGuid();
        }

        /// <summary>
        /// tileCode and buildingNumber are used only in the log messages. Each check logs on its
        /// own, so one building can produce up to three errors.
        /// </summary>
        public void Validate(string tileCode, int buildingNumber)
        {
            if (string.IsNullOrEmpty(BuildingCode))
            {
                Debug.LogError($"Card '{tileCode}' - Building #'{buildingNumber}' - Every Tile Building should have a BuildingCode!");
            }

            if (string.IsNullOrEmpty(BuildingPrefabCode))
            {
                Debug.LogError($"Card '{tileCode}' - Building #'{buildingNumber}' - Every Tile Building should have a BuildingPrefabCode!");
            }

            // Accepts 0 through 3 inclusive. For example, 4 or -1 logs an error.
            if (BuildingPrefabRotationIndex > 3 || BuildingPrefabRotationIndex < 0)
            {
                Debug.LogError($"Card '{tileCode}' - Building #'{buildingNumber}' - Incorrect BuildingPrefabRotationIndex!");
            }
        }
    }
}
