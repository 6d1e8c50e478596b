/*
 * Describes a square obstacle seven cells on a side, placed from a corner and tied to the prefab
 * code of its obstacle model. The constructor sets the cell set and a single path cell once. The
 * center cell, the trading and summon zones, and moving all throw NotImplementedException when
 * used.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Obstacles
{
    public class MonstersLairObstacle : IObstacle
    {
        /// <summary>
        /// Side length handed to GetSquareObstacleCells together with the placement corner.
        /// </summary>
        private const int ObstacleCellsSquareLength = 7;
        private readonly string _obstaclePrefabCode;

        public string PrefabName => _obstaclePrefabCode;
        public Rotation Rotation { get; }
        public Cell[] Cells { get; }
        public Cell CenterCell => throw new NotImplementedException();
        public HashSet<Cell> ExternalTradingZone => throw new NotImplementedException();
        public HashSet<Cell> PrimarySummonZone => throw new NotImplementedException();
        public HashSet<Cell> SecondarySummonZone => throw new NotImplementedException();
        public Cell PathCell { get; }

        public MonstersLairObstacle(Corner corner, Rotation rotation, ObstacleModel obstacleModel)
        {
            _obstaclePrefabCode = obstacleModel.PrefabCode;
            Rotation = rotation;
            Cells = CellExtensions.GetSquareObstacleCells(corner, ObstacleCellsSquareLength);
            // The path cell sits 3 cells back on both axes from the corner; 3 is half of the side
            // length 7, rounded down.
            PathCell = corner.ToCell(-3, -3);
        }

        public void Move(Cell newCenterCell)
        {
            throw new NotImplementedException();
        }
    }
}
