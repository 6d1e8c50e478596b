/*
 * Given two orthogonally adjacent points, returns an opposite pair of directions for them, working
 * from the coordinate difference point1 minus point2.
 */
namespace Orx.Core.Common.Helpers
{
    using System;
    using GameData.Enums;

    public static class BorderHelper
    {
        public static void GetDirections(Point point1, Point point2, out Direction point1Direction, out Direction point2Direction)
        {
            var xDifference = point1.X - point2.X;
            var yDifference = point1.Y - point2.Y;

            // When point1 is one step higher in Y, e.g. (2,5) and (2,4), point1 gets Bottom and
            // point2 gets Top; the other three cases follow the same pattern for each axis and
            // sign.
            if (xDifference == 0 && yDifference == 1)
            {
                point1Direction = Direction.Bottom;
                point2Direction = Direction.Top;
            }
            else if (xDifference == 0 && yDifference == -1)
            {
                point1Direction = Direction.Top;
                point2Direction = Direction.Bottom;
            }
            else if (xDifference == 1 && yDifference == 0)
            {
                point1Direction = Direction.Right;
                point2Direction = Direction.Left;
            }
            else if (xDifference == -1 && yDifference == 0)
            {
                point1Direction = Direction.Left;
                point2Direction = Direction.Right;
            }
            else
            {
                // Points that are not orthogonal neighbours, including equal points, throw
                // ArgumentOutOfRangeException; this is the same set that Border.IsValid rejects.
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
