/*
 * Represents the edge between two grid points as an unordered pair. The constructor sorts the
 * points, so equality, hashing and the text form do not depend on argument order when the points'
 * hash codes differ. Border.IsValid tests whether two points are orthogonal neighbours, and
 * GetOtherPoint walks from one end of the edge to the other.
 */
namespace Orx.Core.Common
{
    using System;

    public readonly struct Border : IEquatable<Border>
    {
        public Point Point1 { get; }
        public Point Point2 { get; }

        public Border(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;

            // Stores the point with the larger hash code first, so Border(a, b) and Border(b, a)
            // hold the same order; e.g. (1,0) hashes to 397 and (0,1) to 1, so (1,0) becomes
            // Point1 either way. On equal hashes the arguments are swapped.
            if (point1.GetHashCode() > point2.GetHashCode())
            {
                Point1 = point1;
                Point2 = point2;
            }
            else
            {
                Point1 = point2;
                Point2 = point1;
            }
        }

        public bool Equals(Border other)
        {
            return Point1 == other.Point1 && Point2 == other.Point2;
        }

        public override bool Equals(object obj)
        {
            if (obj is Border)
            {
                var border = (Border) obj;
                return Equals(border);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Point1.GetHashCode() * 397 ^ Point2.GetHashCode();
        }

        public Point[] GetPoints()
        {
            return new[] {Point1, Point2};
        }

        /// <summary>
        /// Returns Point1 for any argument that is not Point1, including points that are not on
        /// this border.
        /// </summary>
        public Point GetOtherPoint(Point point)
        {
            return point == Point1 ? Point2 : Point1;
        }

        public override string ToString()
        {
            return $"Border {Point1}-{Point2}";
        }

        /// <summary>
        /// True only when the points differ by exactly one in one axis and match in the other, e.g.
        /// (2,3)-(2,4) is valid but (2,3)-(3,4) and (2,3)-(2,3) are not.
        /// </summary>
        public static bool IsValid(Point point1, Point point2)
        {
            if (point1.X == point2.X && (point1.Y == point2.Y + 1 || point1.Y == point2.Y - 1))
            {
                return true;
            }

            if (point1.Y == point2.Y && (point1.X == point2.X + 1 || point1.X == point2.X - 1))
            {
                return true;
            }

            return false;
        }
    }
}
