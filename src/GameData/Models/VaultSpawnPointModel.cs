/*
 * Places one vault at a Point with an integer void range and a tile building description.
 */
using System;
using Orx.Core.Common;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class VaultSpawnPointModel
    {
        public Point Location { get; set; }
        public int VoidRange { get; set; }

        public TileBuildingModel Building { get; set; }
    }
}
