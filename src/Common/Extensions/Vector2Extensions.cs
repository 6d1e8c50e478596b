/*
 * Converts Vector2 positions to Vector3, Point, Corner and Cell, and compares or classifies
 * positions. Like the Cell and Corner versions, the Vector3 form swaps axes, putting x on Z and y
 * on X.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Common.Extensions
{
    public static class Vector2Extensions
    {
        private const float PointZeroOffset = 0.5f;
        /// <summary>
        /// Half-width of the window each cell owns: ToCell maps x in (k/5 - 0.1, k/5 + 0.1] to cell
        /// k.
        /// </summary>
        private const float CellZeroOffset = 0.1f;
        
        /// <summary>
        /// Compares each axis separately against 0.05, exclusive at both ends, so the tolerance
        /// region is a square rather than a circle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNear(this Vector2 vector1, Vector2 vector2)
        {
            var subX = vector1.x - vector2.x;
            var subY = vector1.y - vector2.y;
            var tolerance = 0.05f;
            return subX < tolerance && subX > -tolerance && subY < tolerance && subY > -tolerance;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 ToVector3(this Vector2 vector)
        {
            return new Vector3(vector.y, 0, vector.x);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point ToPoint(this Vector2 vector)
        {
            // Mathf.RoundToInt sends halves to the even integer: 2.5 gives 2 and 3.5 gives 4.
            return new Point(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Direction GetDirection(this Vector2 from, Vector2 to)
        {
            var directionX = to.x - from.x;
            var directionY = to.y - from.y;
            
            // Feeds the y delta in as x and the x delta as z, matching ToVector3, with a 45°
            // offset: a step of +x gives Top, +y Right, -x Bottom and -y Left.
            return Vector3Extensions.GetDirection(directionY, 0, directionX,45f);
        }
        
        /// <summary>
        /// Generates a Corner from a Vector2
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Corner ToCorner(this Vector2 vector)
        {
            var cornerX = (decimal)vector.x;
            var cornerY = (decimal)vector.y;
            return new Corner(cornerX, cornerY);
        }

        /// <summary>
        /// Generates a cell from a Vector2
        /// </summary>
        /// <param name="position">The position you need to convert to Cell</param>
        /// <returns>The corresponding cell based on position</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Cell ToCell(this Vector2 position)
        {
            // x 1.0 gives ceil(4.5) = 5 and x 1.15 gives ceil(5.25) = 6, so cell 5 is the one
            // whose ToV2 position is 1.0.
            var cellX = Mathf.CeilToInt((position.x - CellZeroOffset) * 5);
            var cellY = Mathf.CeilToInt((position.y - CellZeroOffset) * 5);
            return new Cell(cellX, cellY);
        }

        /// <summary>
        /// Check if is in range
        /// </summary>
        /// <param name="position1">First position</param>
        /// <param name="position2">Second position</param>
        /// <param name="range">Range</param>
        /// <returns>True if is in range</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsInRange(this Vector2 position1, Vector2 position2, float range)
        {
            // Inclusive: a distance of exactly range counts as in range.
            return Vector2.Distance(position1, position2) <= range;
        }

    }
}
