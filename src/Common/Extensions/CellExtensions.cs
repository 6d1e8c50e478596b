/*
 * Converts between Cell, a grid five times finer than Point tiles, and Vector2, Vector3 and Point,
 * and builds cell sets for square obstacles and radius checks. Every conversion divides or
 * multiplies by 5, and the Vector3 form puts cell Y on the X axis and cell X on Z.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Orx.Core.Common.Extensions
{
    public static class CellExtensions
    {
        /// <summary>
        /// Two of the five cells on each side of a tile's centre; adding it before dividing rounds
        /// a cell to its nearest tile.
        /// </summary>
        private const int CellsPerPointShift = 2;
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2 ToV2(this Cell cell)
        {
            return new Vector2((float)cell.x / 5, (float)cell.y / 5);
        } 
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 ToV3(this Cell cell)
        {
            return new Vector3((float)cell.y / 5, 0, (float)cell.x / 5);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point ToPoint(this Cell cell)
        {
            // Integer division truncates towards zero, so the shift takes the cell's sign: cell 7
            // gives (7+2)/5 = 1, cell -7 gives (-7-2)/5 = -1, and cells -2 to 2 all give tile 0.
            var x = cell.x >= 0 ? CellsPerPointShift : -CellsPerPointShift;
            var y = cell.y >= 0 ? CellsPerPointShift : -CellsPerPointShift;
            return new Point((cell.x + x) / 5, (cell.y + y) / 5);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Cell[] GetSquareObstacleCells(Corner corner, int squareSideLength)
        {
            var cellX = (int)Math.Floor(corner.X * 5);
            var cellY = (int)Math.Floor(corner.Y * 5);

            var obstacleOffset = squareSideLength / 2;
            var cells = new Cell[squareSideLength * squareSideLength - 4];

            var cellIndex = 0;
            for (int i = 0; i < squareSideLength; i++)
            {
                for (int k = 0; k < squareSideLength; k++)
                {
                    if (i == 0 && k == 0 ||
                        i == 0 && k == squareSideLength - 1 ||
                        i == squareSideLength - 1 && k == 0 ||
                        i == squareSideLength - 1 && k == squareSideLength - 1) continue;
                    cells[cellIndex++] = new Cell(cellX - obstacleOffset + i, cellY - obstacleOffset + k);
                }
            }

            return cells;
        }
        
        [Obsolete]
        public static HashSet<Cell> GetRange(this Cell centerCell, float range)
        {
            var matrixRange = (int) (range * 5);
            var cells = new HashSet<Cell>();
    
            var queue = new Queue<Cell>();
            queue.Enqueue(centerCell);
            while (queue.Count > 0)
            {
                var cell = queue.Dequeue();
                float distance = Cell.Distance(centerCell, cell);
                if (distance < matrixRange && cells.Add(cell))
                {
                    queue.Enqueue(cell + Cell.up);
                    queue.Enqueue(cell + Cell.right);
                    queue.Enqueue(cell + Cell.down);
                    queue.Enqueue(cell + Cell.left);
                }
            }
    
            return cells;
        }
    }
}
