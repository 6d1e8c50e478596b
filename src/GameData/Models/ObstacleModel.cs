/*
 * Obstacle definition with a prefab code, a jagged cell grid, a cell count, a center cell shift
 * and three arrays of XYModel zones. Validate only checks that PrefabCode is not null or empty,
 * and it logs rather than throws.
 */
using System;

using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class ObstacleModel : IEntityModel<ObstacleCode>
    {
        public ObstacleCode Code { get; set; }

        public string PrefabCode { get; set; }

        public int[][] Cells { get; set; }

        public int CellCount { get; set; }

        public XYModel CenterCellShift { get; set; }

        public XYModel[] ExternalTradingZone { get; set; }

        public XYModel[] PrimarySummonZone { get; set; }

        public XYModel[] SecondarySummonZone { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            if (string.IsNullOrEmpty(PrefabCode))
            {
                Debug.LogError($"{GetType().Name} {Code} - Field 'PrefabCode' is EMPTY!");
            }
        }
    }
}
