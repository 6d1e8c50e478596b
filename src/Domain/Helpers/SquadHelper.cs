/*
 * Produces formation cells for placing a group of units: either a square spiral around a center
 * cell or a fixed 2x2 block next to a lair corner. Both methods return the cells as a queue in
 * placement order.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers
{
    public static class SquadHelper
    {
        public static Queue<Cell> GetOrderedUnitPositions(Cell centerCell, int count, CostField costField, bool emptyCenter = false)
        {
            // A count below one or a missing cost field yields null rather than an empty queue.
            if (count < 1 || costField == null)
            {
                return null;
            }

            Queue<Cell> unitPositions = new Queue<Cell>();

            int addedCount = 0;
            int maxAddedCount = 1;

            bool isTurned = true;
            Direction direction = Direction.Right;

            Cell nextCell = centerCell;

            int loopStartIndex = 0;

            // With emptyCenter set, the center stays free and all count cells lie around it.
            if (!emptyCenter)
            {
                loopStartIndex = 1;
                unitPositions.Enqueue(nextCell);
            }

            for (int i = loopStartIndex; i < count; i++)
            {
                switch (direction)
                {
                    case Direction.Top:
                        nextCell = new Cell(nextCell.x, nextCell.y + 1);
                        break;
                    case Direction.Right:
                        nextCell = new Cell(nextCell.x + 1, nextCell.y);
                        break;
                    case Direction.Bottom:
                        nextCell = new Cell(nextCell.x, nextCell.y - 1);
                        break;
                    case Direction.Left:
                        nextCell = new Cell(nextCell.x - 1, nextCell.y);
                        break;
                }
                
                unitPositions.Enqueue(nextCell);

                addedCount++;
                // Leg lengths run 1, 1, 2, 2, 3, 3, because isTurned makes every second turn
                // lengthen the next leg. For count 5 with the center included, the order is the
                // center, one step right, one step in the rotated direction, and then two steps
                // after the next turn.
                if (addedCount >= maxAddedCount)
                {
                    if (isTurned)
                    {
                        isTurned = false;
                    }
                    else
                    {
                        isTurned = true;
                        maxAddedCount++;
                    }
                    
                    addedCount = 0;
                    direction = direction.Rotate(1);
                }
            }

            return unitPositions;
        }

        public static Queue<Cell> GetMonstersLairOrderedUnitPositions(Corner corner)
        {
            Queue<Cell> cells = new Queue<Cell>();
            
            // Shifts the corner half a cell back and truncates toward zero, so an X of 4 becomes
            // 3.5 and then 3.
            int x = (int) (corner.X - 0.5M);
            int y = (int) (corner.Y - 0.5M);
            var cell = new Point(x, y).ToCell();
            // The four cells form a 2x2 block offset by -2 and -1 on each axis, ordered by x and
            // then by y.
            cells.Enqueue(new Cell(cell.x - 2, cell.y - 2));
            cells.Enqueue(new Cell(cell.x - 2, cell.y - 1));
            cells.Enqueue(new Cell(cell.x - 1, cell.y - 2));
            cells.Enqueue(new Cell(cell.x - 1, cell.y - 1));
            
            return cells;
        }
        
    }
}
