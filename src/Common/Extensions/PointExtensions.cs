/*
 * Grid helpers for Point, the integer tile coordinate: neighbours, borders, corners, the 5×5 block
 * of Cells under each tile, and square, ring and disc areas around a tile. The direction
 * convention fixed here is used by every other method: Top is Y+1, Bottom Y-1, Left X+1 and Right
 * X-1, so X grows towards Left. Neighbour and border arrays and GetSides all run Top, Right,
 * Bottom, Left, so their indices line up. Area methods either return new collections or add into a
 * caller's set or list, which they never clear.
 */
namespace Orx.Core.Common.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using Orx.Core.GameData.Enums;
    using Orx.Core.Common.Helpers;
    using UnityEngine.Pool;

    public static class PointExtensions
    {
        /// <summary>
        /// Bounds are symmetric about the origin and inclusive, so xLength 3 admits X from -3 to 3,
        /// seven columns; the lengths are half-widths.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsOnMap(this Point point, int xLength, int yLength)
        {
            var x = point.X;
            var y = point.Y;
            return x >= -xLength && y >= -yLength && x <= xLength && y <= yLength;
        }

        /// <summary>
        /// Maps a direction to the matching single-step getter; any value other than the four named
        /// directions throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetNeighbour(this Point point, Direction direction)
        {
            switch (direction)
            {
                case Direction.Top:
                    return point.GetTop();
                case Direction.Right:
                    return point.GetRight();
                case Direction.Bottom:
                    return point.GetBottom();
                case Direction.Left:
                    return point.GetLeft();
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Offsets are added in decimal, so half steps such as 0.5 stay exact; their signs choose
        /// which corner.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Corner ToCorner(this Point point, decimal x, decimal y)
        {
            var cornerX = point.X + x;
            var cornerY = point.Y + y;
            var corner = new Corner(cornerX, cornerY);
            return corner;
        }
        
        /// <summary>
        /// The four corners of the tile, ±0.5 on each axis, in the order (+,+), (-,-), (-,+),
        /// (+,-).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Corner[] GetCorners(this Point point)
        {
            return new Corner[4]
            {
                point.ToCorner(0.5m, 0.5m),
                point.ToCorner(-0.5m, -0.5m),
                point.ToCorner(-0.5m, 0.5m),
                point.ToCorner(0.5m, -0.5m)
            };
        }
        
        /// <summary>
        /// Returns the two end corners of one tile side chosen by rotation: 0 gives the Y+0.5 side
        /// (towards GetTop), 90 the X+0.5 side (towards GetLeft), 180 the Y-0.5 side (towards
        /// GetBottom) and 270 the X-0.5 side (towards GetRight). Tile (2,3) with Rotation0 gives
        /// (1.5,3.5) and (2.5,3.5); other values throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void GetCorners(this Point location, Rotation rotation, out Corner corner1, out Corner corner2)
        {
            switch (rotation)
            {
                case Rotation.Rotation90:
                    corner1 = new Corner((decimal)location.X + 0.5m, (decimal)location.Y + 0.5m);
                    corner2 = new Corner((decimal)location.X + 0.5m, (decimal)location.Y - 0.5m);
                    return;
                
                case Rotation.Rotation0:
                    corner1 = new Corner((decimal)location.X - 0.5m, (decimal)location.Y + 0.5m);
                    corner2 = new Corner((decimal)location.X + 0.5m, (decimal)location.Y + 0.5m);
                    return;
                
                case Rotation.Rotation270:
                    corner1 = new Corner((decimal)location.X - 0.5m, (decimal)location.Y - 0.5m);
                    corner2 = new Corner((decimal)location.X - 0.5m, (decimal)location.Y + 0.5m);
                    return;
                
                case Rotation.Rotation180:
                    corner1 = new Corner((decimal)location.X + 0.5m, (decimal)location.Y - 0.5m);
                    corner2 = new Corner((decimal)location.X - 0.5m, (decimal)location.Y - 0.5m);
                    return;
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(rotation), rotation, null);
            }
        }
        
        /// <summary>
        /// Each tile spans five cells per axis, so this is the centre cell of its 5×5 block: tile
        /// (1,-2) gives cell (5,-10), and CellExtensions.ToPoint maps every cell of that block back
        /// to this tile.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Cell ToCell(this Point point)
        {
            return new Cell(point.X * 5, point.Y * 5);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2 ToV2(this Point point)
        {
            return new Vector2(point.X, point.Y);
        }
        
        /// <summary>
        /// Cell at a raw offset from the tile's centre cell; offsets -2 to 2 stay inside the tile's
        /// own block.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Cell ToCell(this Point point, int x, int y)
        {
            return new Cell(point.X * 5 + x, point.Y * 5 + y);
        }
        
        /// <summary>
        /// Fills the 25 cells from -2 to +2 around the centre cell, X offset outer and Y inner, at
        /// index (i+2)*5+(k+2): offset (-2,-2) lands at 0, the centre at 12 and (2,2) at 24.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Cell[] GetCells(this Point point)
        {
            var xOrigin = point.X * 5;
            var yOrigin = point.Y * 5;
        
            var cells = new Cell[25];
            for (int i = -2; i < 3; i++)
            {
                for (int k = -2; k < 3; k++)
                {
                    cells[(i + 2) * 5 + k + 2] = new Cell(xOrigin + i, yOrigin + k);
                }
            }
        
            return cells;
        }
        
        /// <summary>
        /// Orthogonal neighbours in Top, Right, Bottom, Left order, the same order as GetBorders.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point[] GetNeighbours(this Point point)
        {
            return new Point[]
            {
                point.GetTop(),
                point.GetRight(),
                point.GetBottom(),
                point.GetLeft()
            };
        }
        
        /// <summary>
        /// The same four neighbours as GetNeighbours, in a set for membership tests.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HashSet<Point> GetNeighboursHashSet(this Point point)
        {
            var hashSet = new HashSet<Point>();

            hashSet.Add(point.GetTop());
            hashSet.Add(point.GetRight());
            hashSet.Add(point.GetBottom());
            hashSet.Add(point.GetLeft());

            return hashSet;
        }
        
        /// <summary>
        /// One Border per side, each from this tile to its neighbour, in Top, Right, Bottom, Left
        /// order; GetSides indexes its result by that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Border[] GetBorders(this Point point)
        {
            return new Border[]
            {
                new Border(point, point.GetTop()),
                new Border(point, point.GetRight()),
                new Border(point, point.GetBottom()),
                new Border(point, point.GetLeft())
            };
        }

        /// <summary>
        /// The same four borders as GetBorders, in a set for membership tests.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HashSet<Border> GetBordersHashSet(this Point point)
        {
            return new HashSet<Border>
            {
                new Border(point, point.GetTop()),
                new Border(point, point.GetRight()),
                new Border(point, point.GetBottom()),
                new Border(point, point.GetLeft())
            };
        }
        
        /// <summary>
        /// Looks up the ground type of each side; a side missing from missionBorders gets
        /// default(GroundType), because TryGetValue leaves its out value at default on a miss.
        /// Reads Constants.TileSideCount entries of the four-element GetBorders array, so the
        /// result follows Top, Right, Bottom, Left, and a count above four would index past the
        /// array.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static GroundType[] GetSides(this Point point, Dictionary<Border, GroundType> missionBorders)
        {
            var result = new GroundType[Constants.TileSideCount];
            var borders = point.GetBorders();
            for (var i = 0; i < Constants.TileSideCount; i++)
            {
                missionBorders.TryGetValue(borders[i], out var type);
                result[i] = type;
            }

            return result;
        }
        
        /// <summary>
        /// Turns a path into the Borders between consecutive points: a, b, c give Border(a,b) and
        /// Border(b,c). Fewer than two points give an empty result, repeated steps collapse in the
        /// HashSet, and the input is enumerated once, eagerly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEnumerable<Border> ToBorders(this IEnumerable<Point> list)
        {
            var result = new HashSet<Border>();
            
            // Null until the first point is seen, so the first point only primes the pair.
            Point? prevValue = null;
            foreach (var value in list)
            {
                if (prevValue != null)
                {
                    result.Add(new Border(prevValue.Value, value));
                }

                prevValue = value;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetTop(this Point point)
        {
            return new Point(point.X, point.Y + 1);
        }

        /// <summary>
        /// Right is X-1, not X+1, because X grows towards Left in this grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetRight(this Point point)
        {
            return new Point(point.X - 1, point.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetBottom(this Point point)
        {
            return new Point(point.X, point.Y - 1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetLeft(this Point point)
        {
            return new Point(point.X + 1, point.Y);
        }

        /// <summary>
        /// Diagonals combine the orthogonal steps, so TopLeft is Top (Y+1) plus Left (X+1) and the
        /// other three follow the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetTopLeft(this Point point)
        {
            return new Point(point.X + 1, point.Y + 1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetTopRight(this Point point)
        {
            return new Point(point.X - 1, point.Y + 1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetBottomLeft(this Point point)
        {
            return new Point(point.X + 1, point.Y - 1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point GetBottomRight(this Point point)
        {
            return new Point(point.X - 1, point.Y - 1);
        }

        /// <summary>
        /// The border to the GetTop neighbour, the same value GetBorders puts at index 0; the next
        /// three match indices 1 to 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Border GetTopBorder(this Point point)
        {
            return new Border(point, point.GetTop());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Border GetRightBorder(this Point point)
        {
            return new Border(point, point.GetRight());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Border GetBottomBorder(this Point point)
        {
            return new Border(point, point.GetBottom());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Border GetLeftBorder(this Point point)
        {
            return new Border(point, point.GetLeft());
        }
        
        /// <summary>
        /// Appends to result, without clearing it, each point of the (2·radius+1)-wide square whose
        /// MathHelper.Distance from position falls strictly between radius-0.3 and radius+0.3,
        /// giving a thin ring. Points in voidZone are skipped, and a null voidZone skips none.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void GetPointsOnCircle(this Point position, int radius, List<Point> result, HashSet<Point> voidZone = null)
        {
            int positionX = position.X;
            int positionY = position.Y;

            // The band is open at both ends, so a distance of exactly radius±0.3 is left out.
            var minDistance = radius - 0.3;
            var maxDistance = radius + 0.3;
            // i and k run from radius below to radius above position on each axis and are used as
            // absolute coordinates.
            var endX = positionX + radius + 1;
            for (int i = positionX - radius; i < endX; i++)
            {
                for (int k = positionY - radius; k < positionY + radius + 1; k++)
                {
                    var distance = MathHelper.Distance(positionX, positionY, i, k);
                    if (distance > minDistance && distance < maxDistance)
                    {
                        var point = new Point(i, k);
                        if (voidZone == null || !voidZone.Contains(point))
                        {
                            result.Add(point);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Radius 0 and 1 are built directly without the intermediate array; radius 1 is the full
        /// 3×3 block, eight surrounding points plus the centre unless excludeCenter. Larger radii
        /// copy GetSquareRange into a set.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HashSet<Point> GetSquareRangeHashSet(this Point position, int radius, bool excludeCenter = false)
        {
            switch (radius)
            {
                case 0:
                    return excludeCenter ? new HashSet<Point>() : new HashSet<Point> { position };
                case 1:
                    var x = position.X;
                    var y = position.Y;
                    var result = new HashSet<Point>
                    {
                        new Point(x, y + 1), new Point(x + 1, y), new Point(x, y - 1), new Point(x - 1, y),
                        new Point(x + 1, y + 1), new Point(x + 1, y - 1), new Point(x - 1, y - 1), new Point(x - 1, y + 1)
                    };
                    if (!excludeCenter)
                    {
                        result.Add(position);
                    }

                    return result;
                default:
                    return new HashSet<Point>(GetSquareRange(position, radius, excludeCenter));
            }
        }

        /// <summary>
        /// Every point of the (2·radius+1)² square centred on location, X outer and Y inner: radius
        /// 2 gives 25 points, or 24 with excludeCenter. The buffer is one slot shorter when the
        /// centre is excluded, matching the single skip in the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point[] GetSquareRange(this Point location, int radius, bool excludeCenter = false)
        {
            var sideLength = 1 + 2 * radius;
            var resultLength = excludeCenter ? sideLength * sideLength - 1 : sideLength * sideLength;

            var buffer = new Point[resultLength];
            var startX = location.X - radius;
            var startY = location.Y - radius;

            var i = 0;
            for (var x = 0; x < sideLength; x++)
            {
                for (var y = 0; y < sideLength; y++)
                {
                    var point = new Point(startX + x, startY + y);

                    // Relies on Point equality to find the centre, which occurs exactly once in
                    // the square.
                    if (point == location && excludeCenter)
                    {
                        continue;
                    }

                    buffer[i] = point;
                    i++;
                }
            }

            return buffer;
        }
        
        
        /// <summary>
        /// Writes the four orthogonal neighbours into the caller's array, which needs at least four
        /// slots; the order here is Top, Bottom, Left, Right, unlike GetNeighbours.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void GetBorealCircleLocations(this Point borealBuildingLocation, Point[] locations)
        {
            locations[0] = borealBuildingLocation.GetTop();
            locations[1] = borealBuildingLocation.GetBottom();
            locations[2] = borealBuildingLocation.GetLeft();
            locations[3] = borealBuildingLocation.GetRight();
        }

        /// <summary>
        /// Adds a filled disc of points around position into result without clearing it. Radius 0
        /// gives the centre, 1 the centre plus its four orthogonal neighbours, 2 the 5×5 square
        /// minus its four corners; larger radii use a midpoint circle walk. Because result is a
        /// set, points added more than once are kept once.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void GetCircleRangeHashSet(this Point position, int radius, HashSet<Point> result, bool excludeCenter = false)
        {
            switch (radius)
            {
                case 0:
                    if (!excludeCenter)
                    {
                        result.Add(position);
                    }
                    return;
                case 1:
                    if (!excludeCenter)
                    {
                        result.Add(position);
                    }

                    result.Add(new Point(position.X, position.Y + 1));
                    result.Add(new Point(position.X + 1, position.Y));
                    result.Add(new Point(position.X, position.Y - 1));
                    result.Add(new Point(position.X - 1, position.Y));
                    return;
                // Centre, the eight surrounding points, then three points centred on each side at
                // distance two: 1 + 8 + 12 = 21 points.
                case 2:
                    if (!excludeCenter)
                    {
                        result.Add(position);
                    }

                    result.Add(new Point(position.X, position.Y + 1));
                    result.Add(new Point(position.X + 1, position.Y));
                    result.Add(new Point(position.X, position.Y - 1));
                    result.Add(new Point(position.X - 1, position.Y));
                    
                    result.Add(new Point(position.X + 1, position.Y + 1));
                    result.Add(new Point(position.X + 1, position.Y - 1));
                    result.Add(new Point(position.X - 1, position.Y - 1));
                    result.Add(new Point(position.X - 1, position.Y + 1));
                    
                    result.Add(new Point(position.X + 2, position.Y - 1));
                    result.Add(new Point(position.X + 2, position.Y));
                    result.Add(new Point(position.X + 2, position.Y + 1));
                    result.Add(new Point(position.X - 1, position.Y + 2));
                    result.Add(new Point(position.X, position.Y + 2));
                    result.Add(new Point(position.X + 1, position.Y + 2));
                    result.Add(new Point(position.X - 2, position.Y - 1));
                    result.Add(new Point(position.X - 2, position.Y));
                    result.Add(new Point(position.X - 2 , position.Y+ 1));
                    result.Add(new Point(position.X - 1, position.Y - 2));
                    result.Add(new Point(position.X, position.Y - 2 ));
                    result.Add(new Point(position.X + 1, position.Y - 2));
                    return;
                default:
                    // Midpoint circle walk over one octant: z starts at radius and x at 0, and
                    // each step draws four straight spans, vertical at columns ±x and horizontal
                    // at rows ±x, each from -z to +z, so the octant's symmetry fills the whole
                    // disc. Radius 3 gives the 7×7 square minus three points in each corner, 37
                    // points.
                    int z = radius;
                    int x = 0;
                    // zDouble is the midpoint decision value: while it is negative the edge stays
                    // at height z, otherwise z drops by one. For radius 3 it runs -2, 1, 3, 9,
                    // drawing spans at (x, z) = (0,3), (1,3), (2,2).
                    int zDouble = 1 - radius;
                    while (z >= x)
                    {
                        var p1 = new Point(x + position.X, z + position.Y);
                        var p2 = new Point(x + position.X, -z + position.Y);
                        // Spans overlap heavily; UnionWith on the set drops the repeats.
                        result.UnionWith(GetLine(p1, p2));
                    
                        var p3 = new Point(z + position.X, x + position.Y);
                        var p4 = new Point(-z + position.X, x + position.Y);
                        result.UnionWith(GetLine(p3, p4));
                    
                        var p5 = new Point(-x + position.X, z + position.Y);
                        var p6 = new Point(-x + position.X, -z + position.Y);
                        result.UnionWith(GetLine(p5, p6));
                    
                        var p7 = new Point(-z + position.X, -x + position.Y);
                        var p8 = new Point(z + position.X, -x + position.Y);
                        result.UnionWith(GetLine(p7, p8));

                        x++;
                        if (zDouble < 0)
                        {
                            zDouble += 2 * x + 1;
                        }
                        else
                        {
                            z -= 1;
                            zDouble += 2 * (x - z + 1);
                        }
                    }
                    return;
            }
        }
        
        /// <summary>
        /// Borrows a HashSet from Unity's CollectionPool, fills it through GetCircleRangeHashSet
        /// with the centre included, and copies it to an array before the using block returns the
        /// set to the pool, where it is cleared. The array follows the set's enumeration order, not
        /// a spatial order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point[] GetCircleRange(this Point position, int radius)
        {
            using (CollectionPool<HashSet<Point>, Point>.Get(out var hashSet))
            {
                GetCircleRangeHashSet(position, radius, hashSet);
                return hashSet.ToArray();
            }
        }
        
        
        /// <summary>
        /// Treats the point as an offset from the origin and picks one of four sectors split by the
        /// diagonals: positive X gives Top, positive Y Right, negative X Bottom and negative Y
        /// Left, the same sectors as Vector2Extensions.GetDirection. (3,1) passes the first test
        /// and gives Top; on the diagonals test order decides, so (2,2) gives Top and (2,-2) Left,
        /// and the origin falls through to Right.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Direction GetPointDirection(this Point point)
        {
            var x = point.X;
            var y = point.Y;
            if (x >= y && x > -y)
            {
                return Direction.Top;
            } 
            if (x <= -y && y < x)
            {
                return Direction.Left;
            }

            if (x <= y && x < -y)
            {
                return Direction.Bottom;
            }

            return Direction.Right;
        }

        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector2 ToVector2(this Point point)
        {
            return new Vector2((float)point.X, (float)point.Y);
        }
        
        /// <summary>
        /// Bresenham line from startPoint to endPoint with both ends included; a start equal to the
        /// end yields one point. GetCircleRangeHashSet only asks it for vertical or horizontal
        /// spans, where one delta is zero and the walk moves along the other axis alone: (0,3) to
        /// (0,-3) gives seven points.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static List<Point> GetLine(Point startPoint, Point endPoint)
        {
            List<Point> points = new List<Point>();
            
            var x = startPoint.X;
            var y = startPoint.Y;
            
            var endX = endPoint.X;
            var endY = endPoint.Y;
            
            var deltaX = System.Math.Abs(endX - x);
            var deltaY = System.Math.Abs(endY - y);
            var signY = y < endY ? 1 : -1;
            var signX = x < endX ? 1 : -1; 
            // error tracks the drawn path's offset from the ideal line, scaled to stay integral;
            // comparing 2·error with each delta decides whether to step X, Y or both.
            var error = deltaX - deltaY;
            
            while (true)
            {
                points.Add(new Point(x, y));
                if (x == endX && y == endY)
                {
                    break;
                }

                var error2 = 2 * error;
                if (error2 > -deltaY)
                {
                    error = error - deltaY;
                    x += signX;
                }

                // Catches arriving at the end through the X step, adds that point once and stops
                // before the Y step can run.
                if (x == endX && y == endY)
                {
                    points.Add(new Point(x, y));
                    break;
                }
                
                if (error2 < deltaX)
                {
                    error = error + deltaX;
                    y += signY;
                }
            }

            return points;
        }
    }
}
