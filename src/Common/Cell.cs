/*
 * Immutable integer grid coordinate with value equality, vector addition and subtraction,
 * Euclidean distance, and named unit offsets where up is +y and right is +x. The operators and
 * both Equals overloads compare both components, and GetHashCode mixes them so a Cell can serve as
 * a dictionary or set key.
 */
namespace Orx.Core.Common
{
    using System;

    public readonly struct Cell : IEquatable<Cell>
    {
        private readonly int _x;
        private readonly int _y;

        public int x => _x;
        public int y => _y;

        public static readonly Cell zero = new Cell(0, 0);
        public static readonly Cell up = new Cell(0, 1);
        public static readonly Cell down = new Cell(0, -1);
        public static readonly Cell left = new Cell(-1, 0);
        public static readonly Cell right = new Cell(1, 0);

        public Cell(int x, int y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Computes in double and narrows the result to float, e.g. (0,0) to (3,4) gives 5.
        /// </summary>
        public static float Distance(Cell a, Cell b)
        {
            double vectorX = a.x - b.x;
            double vectorY = a.y - b.y;
            return (float) Math.Sqrt(vectorX * vectorX + vectorY * vectorY);
        }

        public static Cell operator +(Cell a, Cell b)
        {
            return new Cell(a._x + b._x, a._y + b._y);
        }

        public static Cell operator -(Cell a, Cell b)
        {
            return new Cell(a._x - b._x, a._y - b._y);
        }

        public static bool operator ==(Cell lhs, Cell rhs)
        {
            return lhs._x == rhs._x && lhs._y == rhs._y;
        }

        public static bool operator !=(Cell lhs, Cell rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            if (other is Cell)
            {
                var vector = (Cell) other;
                return Equals(vector);
            }

            return false;
        }

        public bool Equals(Cell other)
        {
            return _x.Equals(other._x) && _y.Equals(other._y);
        }

        /// <summary>
        /// The hash is x XOR (y shifted left by two), e.g. (1,1) gives 1 ^ 4 = 5; distinct cells
        /// can share a hash, and equality then tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            int result = _x;
            var xHash = _x.GetHashCode();
            result = _y;
            var shiftedYHash = _y.GetHashCode() << 2;
            return xHash ^ shiftedYHash;
        }

        public override string ToString()
        {
            return $"({_x}, {_y})";
        }
    }
}
