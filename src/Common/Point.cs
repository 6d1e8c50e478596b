/*
 * Mutable, serializable integer grid point with value equality, vector arithmetic, scaling by an
 * integer and Euclidean distance. Its hash code decides the stored order of the two points in a
 * Border, and BorderHelper derives directions from the difference of two points.
 */
namespace Orx.Core.Common
{
    using System;
    using Helpers;

    [Serializable]
    public struct Point : IEquatable<Point>
    {
        private int _x;
        private int _y;

        public int X
        {
            get => _x;
            set => _x = value;
        }

        public int Y
        {
            get => _y;
            set => _y = value;
        }
        
        /// <summary>
        /// Center is exposed only through a getter, so callers receive a copy of the origin and
        /// cannot change the stored value through it.
        /// </summary>
        private static Point _center = new Point(0, 0);
        public static Point Center => _center;
        
        public Point(int x, int y)
        {
            _x = x;
            _y = y;
        }

        public override bool Equals(object obj)
        {
            if (obj is Point)
            {
                var point = (Point) obj;
                return (point._x == _x) && (point._y == _y);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Multiplies X by 397 and XORs in Y, e.g. (1,2) gives 397 ^ 2 = 399.
            return _x * 397 ^ _y;
        }

        /// <summary>
        /// Resolves to Equals(Point), which compares both coordinates.
        /// </summary>
        public static bool operator ==(Point obj1, Point obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(Point obj1, Point obj2)
        {
            return !(obj1 == obj2);
        }

        public static Point operator +(Point obj1, Point obj2)
        {
            return new Point(obj1._x + obj2._x, obj1._y + obj2._y);
        }

        public static Point operator -(Point obj1, Point obj2)
        {
            return new Point(obj1._x - obj2._x, obj1._y - obj2._y);
        }

        /// <summary>
        /// Scales both coordinates, e.g. (2,-1) * 3 is (6,-3).
        /// </summary>
        public static Point operator *(Point obj1, int obj2)
        {
            return new Point(obj1._x * obj2, obj1._y * obj2);
        }

        public override string ToString()
        {
            return $"({_x},{_y})";
        }

        public bool Equals(Point other)
        {
            return _x == other._x && _y == other._y;
        }

        public static float Distance(Point a, Point b)
        {
            return MathHelper.Distance(a._x, a._y, b._x, b._y);
        }
    }
}
