/*
 * Extension helpers for the four-sided Direction enum: the opposite side, a unit point offset, and
 * rotation by a step count.
 */
using System;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Extensions
{
    public static class DirectionExtensions
    {
        /// <summary>
        /// Maps each side to the facing side, for example Top to Bottom; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Direction GetNeighbourDirection(this Direction castlePartDirection)
        {
            switch (castlePartDirection)
            {
                case Direction.Top:
                    return Direction.Bottom;
                case Direction.Right:
                    return Direction.Left;
                case Direction.Bottom:
                    return Direction.Top;
                case Direction.Left:
                    return Direction.Right;
                default:
                    throw new ArgumentOutOfRangeException(nameof(castlePartDirection), castlePartDirection, null);
            }
        }

        public static Direction GetOppositeDirection(this Direction direction)
        {
            return direction.GetNeighbourDirection();
        }

        /// <summary>
        /// Left maps to (1, 0) and Right to (-1, 0); any value outside the four sides gives (0, 0)
        /// instead of throwing.
        /// </summary>
        public static Point GetPointDirection(this Direction direction)
        {
            switch (direction)
            {
                case Direction.Bottom:
                    return new Point(0, -1);
                case Direction.Left:
                    return new Point(1, 0);
                case Direction.Right:
                    return new Point(-1, 0);
                case Direction.Top:
                    return new Point(0, 1);
                default:
                    return new Point(0, 0);
            }
        }

        /// <summary>
        /// Adds the step count to the enum's integer value and subtracts 4 at most once when the
        /// sum exceeds 3. A sum of 5 becomes 1, but 9 becomes 5, and negative sums are left as they
        /// are.
        /// </summary>
        public static Direction Rotate(this Direction direction, int rotationIndex)
        {
            var value = (int)direction + rotationIndex;
            if (value > 3)
            {
                value -= 4;
            }
            return (Direction)value;
        }
    }
}
