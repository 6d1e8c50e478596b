/*
 * A node of an integration field. Each cell has a fixed step cost and a best accumulated cost that
 * starts at ushort.MaxValue (65535). The best cost is lowered by relaxing the cell from its
 * neighbours. A step cost of 0 marks the aim cell, and a step cost of byte.MaxValue or more marks
 * an impassable cell that never accepts a better cost.
 */
using System;

namespace Orx.Core.Domain.Pathfinding
{
    public class FieldCell : IEquatable<FieldCell>
    {
        private const int IgnoredCellCost = 1;
        
        private readonly int _x;
        private readonly int _y;
        private readonly int _cost;
        private int _bestCost;

        public int X => _x;
        public int Y => _y;
        public int BestCost => _bestCost;

        public const ushort DefaultBestValue = ushort.MaxValue;

        public FieldCell(int x, int y, int cost = IgnoredCellCost, int bestCost = DefaultBestValue)
        {
            _cost = cost;
            _bestCost = bestCost;
            _x = x;
            _y = y;
        }

        public bool IsAim()
        {
            return _cost == 0;
        }

        /// <summary>
        /// Relaxes this cell from a neighbour, where the candidate is this cell's step cost plus
        /// the neighbour's best cost. Example: with step cost 1 and current best 65535, a neighbour
        /// whose best is 4 gives 5 and returns true. A later neighbour whose best is 6 gives 7,
        /// which is not lower than 5, so the call returns false. Impassable cells return false
        /// before any sum is formed.
        /// </summary>
        public bool TrySetBetterCost(FieldCell cell)
        {
            if (_cost >= byte.MaxValue)
            {
                return false;
            }

            int cellBestCost = cell._bestCost;
            if (_cost + cellBestCost >= _bestCost)
            {
                return false;
            }

            _bestCost = _cost + cellBestCost;
            return true;
        }
        
        public bool Equals(FieldCell other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            
            // Equality compares the coordinates and both costs, so the same position with a
            // different best cost counts as a different cell.
            return _x == other._x && _y == other._y && _cost == other._cost && _bestCost == other._bestCost;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FieldCell) obj);
        }

        /// <summary>
        /// The hash uses only the coordinates. Cells that are equal under Equals therefore always
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = _x;
                hashCode = (hashCode * 397) ^ _y;
                return hashCode;
            }
        }
    }
}
