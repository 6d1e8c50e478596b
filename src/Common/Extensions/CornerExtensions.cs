/*
 * Converts Corner, a decimal position, into tiles, cells and Unity vectors, and lists the tiles
 * and corners around it. For a corner at half-integer coordinates, GetConnectedLocation and its
 * set variant give the four tiles that meet there.
 */
namespace Orx.Core.Common.Extensions
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using Orx.Core.GameData.Enums;

    public static class CornerExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point ToPoint(this Corner location)
        {
            // Casting decimal to int truncates towards zero, so (1.5, -1.5) becomes (1, -1).
            return new Point((int)location.X, (int)location.Y);
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2 ToV2(this Corner location)
        {
            return new Vector2((float)location.X, (float)location.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 ToV3(this Corner corner)
        {
            // Same axis swap as the Cell and Vector2 versions: Corner X goes to Z and Y to X.
            return new Vector3((float)corner.Y, 0, (float)corner.X);
        }

        public static Point[] GetConnectedLocation(this Corner corner)
        {
            // For a half-integer corner each ±0.5 offset lands on a whole number, so truncation is
            // exact: (1.5, 2.5) gives (2,3), (1,2), (2,2) and (1,3).
            return new Point[4]
            {
                new Point((int)(corner.X + 0.5M), (int)(corner.Y + 0.5M)),
                new Point((int)(corner.X - 0.5M), (int)(corner.Y - 0.5M)),
                new Point((int)(corner.X + 0.5M), (int)(corner.Y - 0.5M)),
                new Point((int)(corner.X - 0.5M), (int)(corner.Y + 0.5M))
            };
        }

        public static HashSet<Point> GetConnectedLocationHashSet(this Corner corner)
        {
            return new HashSet<Point>()
            {
                new Point((int)(corner.X + 0.5M), (int)(corner.Y + 0.5M)),
                new Point((int)(corner.X - 0.5M), (int)(corner.Y - 0.5M)),
                new Point((int)(corner.X + 0.5M), (int)(corner.Y - 0.5M)),
                new Point((int)(corner.X - 0.5M), (int)(corner.Y + 0.5M))
            };
        }

        public static Corner[] GetNeighborCorners(this Corner corner)
        {
            return new Corner[4]
            {
                new Corner(corner.X + 1, corner.Y),
                new Corner(corner.X - 1, corner.Y),
                new Corner(corner.X, corner.Y + 1),
                new Corner(corner.X, corner.Y - 1)
            };
        }

        public static Cell ToCell(this Corner corner, int cellOffsetX = 0, int cellOffsetY = 0)
        {
            // Floors corner × 5 to a cell, then adds the offsets: X 1.5 gives floor(7.5) = 7, and
            // -0.5 gives floor(-2.5) = -3.
            var x = (int)System.Math.Floor(corner.X * 5);
            var y = (int)System.Math.Floor(corner.Y * 5);
            return new Cell(x + cellOffsetX, y + cellOffsetY);
        }
    }
}
