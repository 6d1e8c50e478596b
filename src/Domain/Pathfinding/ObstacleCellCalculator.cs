/*
 * Converts building positions into the grid cells they occupy, at five cells per map unit. Towers
 * and bosses use fixed shapes anchored at a floored corner. Structure parts map a 5×5 pattern,
 * optionally turned in quarter steps, around a center cell.
 */
using System;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Pathfinding
{
    public static class ObstacleCellCalculator
    {
        public static Cell[] GetTowerCells(Corner corner)
        {
            // Floor rather than truncation keeps negative coordinates consistent: X 1.3 gives 6,
            // and X -0.1 gives -1 instead of 0.
            var baseX = (int)Math.Floor(corner.X * 5);
            var baseY = (int)Math.Floor(corner.Y * 5);

            // A 2×2 block whose lowest x and y are the base cell.
            return new[]
            {
                new Cell(baseX, baseY),
                new Cell(baseX + 1, baseY),
                new Cell(baseX, baseY + 1),
                new Cell(baseX + 1, baseY + 1)
            };
        }

        public static Cell[] GetBossCells(Corner corner)
        {
            var baseX = (int)Math.Floor(corner.X * 5);
            var baseY = (int)Math.Floor(corner.Y * 5);

            // 24 cells in total. Two rows of six span x from base-2 to base+3 at y base and
            // base+1. Two-wide columns at x base and base+1 extend two rows above and two below.
            // Four more cells sit at (base-1, base-1), (base-1, base+2), (base+2, base+2) and
            // (base+2, base-1).
            return new[]
            {
                new Cell(baseX - 2, baseY),
                new Cell(baseX - 1, baseY),
                new Cell(baseX, baseY),
                new Cell(baseX + 1, baseY),
                new Cell(baseX + 2, baseY),
                new Cell(baseX + 3, baseY),

                new Cell(baseX - 2, baseY + 1),
                new Cell(baseX - 1, baseY + 1),
                new Cell(baseX, baseY + 1),
                new Cell(baseX + 1, baseY + 1),
                new Cell(baseX + 2, baseY + 1),
                new Cell(baseX + 3, baseY + 1),

                new Cell(baseX, baseY + 2),
                new Cell(baseX, baseY + 3),
                new Cell(baseX + 1, baseY + 2),
                new Cell(baseX + 1, baseY + 3),

                new Cell(baseX, baseY - 1),
                new Cell(baseX, baseY - 2),
                new Cell(baseX + 1, baseY - 1),
                new Cell(baseX + 1, baseY - 2),

                new Cell(baseX - 1, baseY - 1),
                new Cell(baseX - 1, baseY + 2),
                new Cell(baseX + 2, baseY + 2),
                new Cell(baseX + 2, baseY - 1)
            };
        }

        /// <summary>
        /// center cell
        /// -----
        /// -----
        /// --X--
        /// -----
        /// -----
        /// </summary>
        private static readonly Vector2Int[] _vectors = new[]
        {
            new Vector2Int(-2, 2), new Vector2Int(-1, 2), new Vector2Int(0, 2), new Vector2Int(1, 2), new Vector2Int(2, 2),
            new Vector2Int(-2, 1), new Vector2Int(-1, 1), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1),
            new Vector2Int(-2, 0), new Vector2Int(-1, 0), new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(2, 0),
            new Vector2Int(-2, -1), new Vector2Int(-1, -1), new Vector2Int(0, -1), new Vector2Int(1, -1), new Vector2Int(2, -1),
            new Vector2Int(-2, -2), new Vector2Int(-1, -2), new Vector2Int(0, -2), new Vector2Int(1, -2), new Vector2Int(2, -2)
        };

        /// <summary>
        /// Public overload that only reorders the arguments for the private implementation.
        /// </summary>
        public static Cell[] GetStructurePartCells(Point location, Rotation rotation, int cellCount, int[][] cellPattern)
        {
            return GetStructurePartCells(location, rotation, cellPattern, cellCount);
        }

        /// <summary>
        /// Reads the pattern row by row, top row first. Each entry of 1 or more adds the cell at
        /// the matching _vectors offset from the center at location times five. _vectors is indexed
        /// row*5+column, so row 2 column 2 (index 12) is the center itself. Cells are stored in
        /// that order, so cellCount must cover every set entry: more set entries overrun the array,
        /// and fewer leave default cells at the end.
        /// </summary>
        private static Cell[] GetStructurePartCells(Point location, Rotation rotation, int[][] cellPattern, int cellCount)
        {
            int baseX = location.X * 5;
            int baseY = location.Y * 5;

            var result = new Cell[cellCount];
            int k = 0;

            for (int currentY = 0; currentY < 5; currentY++)
            {
                for (int currentX = 0; currentX < 5; currentX++)
                {
                    // The row is passed as x and the column as y.
                    if (GetCellValue(cellPattern, currentY, currentX, rotation) >= 1)
                    {
                        var vector = _vectors[currentY * 5 + currentX];
                        result[k] = new Cell(baseX + vector.x, baseY + vector.y);
                        k++;
                    }
                }
            }

            return result;
        }

        private static int GetCellValue(int[][] cellPattern, int x, int y, Rotation rotation)
        {
            // Output row r and column c read the pattern entry shown in each case. Under
            // Rotation90, the top-left output cell (0,0) reads pattern[4][0], the pattern's
            // bottom-left. Under Rotation180 it reads pattern[4][4].
            switch (rotation)
            {
                case Rotation.Rotation0:
                    return cellPattern[x][y];
                case Rotation.Rotation90:
                    return cellPattern[4 - y][x];
                case Rotation.Rotation180:
                    return cellPattern[4 - x][4 - y];
                case Rotation.Rotation270:
                    return cellPattern[y][4 - x];
                default:
                    throw new ArgumentOutOfRangeException(nameof(rotation), rotation, null);
            }
        }
    }
}
