/*
 * Geometry helpers for a grid centered on the origin, whose half-extents are XLength and YLength.
 */
using Orx.Core.Common;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Extensions
{
    public static class MapExtensions
    {
        public static bool IsOutOfMap(Point point, MapModel mapModel)
        {
            var ySize = mapModel.YLength;
            var xSize = mapModel.XLength;

            // Bounds are inclusive. With XLength 5, x values from -5 to 5 are inside and 6 is out.
            return point.X > xSize || point.X < -xSize || point.Y > ySize || point.Y < -ySize;
        }

        public static HashSet<Point> GetTilePointsInside(this MapModel mapModel, int offset = 0)
        {
            // Example: XLength 3 with offset 1 gives xTotalSize 9 and xMax 4, so x runs from -4 to
            // 4. A positive offset widens the area on every side and a negative one shrinks it.
            var xTotalSize = (mapModel.XLength + offset) * 2 + 1;
            var yTotalSize = (mapModel.YLength + offset) * 2 + 1;

            var xMax = (xTotalSize - 1) / 2;
            var yMax = (yTotalSize - 1) / 2;

            var tiles = new HashSet<Point>();

            for (var x = 0; x < xTotalSize; x++)
            {
                for (var y = 0; y < yTotalSize; y++)
                {
                    var pointInside = new Point(x - xMax, y - yMax);

                    tiles.Add(pointInside);
                }
            }

            return tiles;
        }

        public static int GetShortestSideLength(this MapModel map)
        {
            // On a tie XLength is returned, which equals YLength anyway.
            return map.XLength <= map.YLength ? map.XLength : map.YLength;
        }
    }
}
