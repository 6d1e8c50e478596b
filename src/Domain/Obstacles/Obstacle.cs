/*
 * Places an obstacle model on the grid. From a location and rotation, it computes the centre cell,
 * the occupied cells and up to three zone cell sets through MapHelper and ObstacleCellCalculator.
 * Move translates all of them by the offset between the new and old centre, so the shape and
 * rotation stay unchanged. Zones are null when the model does not define them, and Move skips null
 * zones.
 */
using System.Buffers;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Obstacles
{
    public class Obstacle : IObstacle
    {
        public Rotation Rotation { get; private set; }
        public string PrefabName { get; private set; }
        public Cell CenterCell { get; private set; }
        public Cell[] Cells { get; private set; }
        public HashSet<Cell> ExternalTradingZone { get; private set; }
        public HashSet<Cell> PrimarySummonZone { get; private set; }
        public HashSet<Cell> SecondarySummonZone { get; private set; }

        public Obstacle(Point location, Rotation rotation, ObstacleModel obstacleModel)
        {
            PrefabName = obstacleModel.PrefabCode;
            ExternalTradingZone = GetShiftedCells(obstacleModel.ExternalTradingZone, location, rotation);
            PrimarySummonZone = GetShiftedCells(obstacleModel.PrimarySummonZone, location, rotation);
            SecondarySummonZone = GetShiftedCells(obstacleModel.SecondarySummonZone, location, rotation);
            Rotation = rotation;
            
            CenterCell = MapHelper.GetObstacleShiftedCell(location, obstacleModel.CenterCellShift, rotation);
            Cells = ObstacleCellCalculator.GetStructurePartCells(location, rotation, obstacleModel.CellCount, obstacleModel.Cells);
        }

        public void Move(Cell newCenterCell)
        {
            // Moving the centre from (5,5) to (7,4) gives an offset of (2,-1), which is then added
            // to every occupied and zone cell.
            Cell cellOffset = newCenterCell - CenterCell;
            CenterCell = newCenterCell;
            ShiftCells(Cells, cellOffset);
            ShiftZoneCells(ExternalTradingZone, cellOffset);
            ShiftZoneCells(PrimarySummonZone, cellOffset);
            ShiftZoneCells(SecondarySummonZone, cellOffset);
        }

        private void ShiftCells(Cell[] cells, Cell cellOffset)
        {
            for (var i = 0; i < cells.Length; i++)
            {
                // Each array element is replaced in place, so the Cells array instance stays the
                // same.
                cells[i] += cellOffset;
            }
        }
        
        private void ShiftZoneCells(HashSet<Cell> zoneCells, Cell cellOffset)
        {
            if (zoneCells == null) return;
            var cellCount = zoneCells.Count;
            // The pool may hand back a larger array, so only the first cellCount entries are
            // written and read back.
            var arrayFromPool = ArrayPool<Cell>.Shared.Rent(cellCount);
            var i = 0;
            foreach (var cell in zoneCells)
            {
                arrayFromPool[i++] = cell + cellOffset;
            }
            // Shifted cells are buffered and the set rebuilt because a hash set cannot update its
            // elements' keys in place.
            zoneCells.Clear();
            for (var j = 0; j < cellCount; j++)
            {
                zoneCells.Add(arrayFromPool[j]);
            }
            ArrayPool<Cell>.Shared.Return(arrayFromPool);
        }

        private HashSet<Cell> GetShiftedCells(XYModel[] cellShifts, Point location, Rotation rotation)
        {
            // A model without this zone yields null, not an empty set, which is why ShiftZoneCells
            // checks for null.
            if (cellShifts == null) return null;
            var count = cellShifts.Length;
            // Two shifts that map to the same cell collapse into one entry.
            var hashSet = new HashSet<Cell>();
            for (var i = 0; i < count; i++)
            {
                hashSet.Add(MapHelper.GetObstacleShiftedCell(location, cellShifts[i], rotation));
            }
            return hashSet;
        }
    }
}
