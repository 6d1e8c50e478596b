/*
 * Converts between game-grid coordinates and Unity world space, mapping game X to world z and game
 * Y to world x, with height passed separately as the vertical offset. Point conversions round with
 * a 0.5 offset, while cell conversions use a 0.1 offset and five cells per world unit. The class
 * also sorts a point into one of four directions and rotates obstacle cell offsets around a
 * location.
 */
using System;
using JetBrains.Annotations;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Helpers
{
    public static class MapHelper
    {
        private const float PointZeroOffset = 0.5f;
        private const float CellZeroOffset = 0.1f;

        public static Vector3 ConvertToMapPoint(Point point)
        {
            return ConvertToMap(point.X, point.Y);
        }

        public static Vector3 ConvertToMap(Vector2 position, float verticalOffset = 0f)
        {
            return ConvertToMap(position.x, position.y, verticalOffset);
        }

        public static Vector3 ConvertToMap(float x, float y, float verticalOffset = 0f)
        {
            // Game X goes to world z and game Y to world x, so (2, 3) becomes (3, offset, 2).
            return new Vector3(y, verticalOffset, x);
        }

        public static Vector3 ConvertToMap(Corner corner, float verticalOffset = 0f)
        {
            return ConvertToMap((float)corner.X, (float)corner.Y, verticalOffset);
        }

        public static Point ConvertV3ToPoint(Vector3 position)
        {
            // The axis swap is reversed here, so world z gives game X and world x gives game Y.
            var x = GetInGameXInt(position.z);
            var y = GetInGameYInt(position.x);
            return new Point(x, y);
        }

        public static Vector2 ConvertV3ToV2(Vector3 position)
        {
            return new Vector2(position.z, position.x);
        }
        
        public static Vector3 ConvertV2ToV3(Vector2 position)
        {
            return new Vector3(position.y, 0f, position.x);
        }

        public static Cell ConvertV3ToCell(Vector3 position)
        {
            // Multiplying by 5 gives five cells per world unit: x = 1.15 gives ceil(1.05 * 5) =
            // ceil(5.25) = 6.
            var zInt = Mathf.CeilToInt((position.x - CellZeroOffset) * 5);
            var xInt = Mathf.CeilToInt((position.z - CellZeroOffset) * 5);
            return new Cell(xInt, zInt);
        }

        public static float GetDistance(Vector2Int a, Vector2Int b)
        {
            // Inputs are in cell units, so cells 5 apart give a distance of 1.
            return Vector2.Distance(a, b) / 5f;
        }

        public static Vector3 ConvertToMapDirection(Vector2 direction)
        {
            return new Vector3(direction.y, 0f, direction.x);
        }
        
        private static int GetInGameXInt(float x)
        {
            // Subtracting 0.5 before the ceiling rounds to the nearest integer, with exact halves
            // going down: 2.5 gives 2 and 2.6 gives 3.
            return Mathf.CeilToInt(x - PointZeroOffset);
        }

        private static int GetInGameYInt(float y)
        {
            return Mathf.CeilToInt(y - PointZeroOffset);
        }

        public static Direction GetPointDirection(Point point)
        {
            // The two diagonals split the plane into four sectors. (3, 1) gives Top. Points with X
            // equal to Y fall to the else branch, so (0, 0) gives Bottom.
            if (point.X > point.Y)
            {
                if (point.X < -point.Y)
                    return Direction.Left;
                return Direction.Top;
            }
            else
            {
                if (point.X <= -point.Y)
                    return Direction.Bottom;
                return Direction.Right;
            }
        }
        
        public static Cell GetObstacleShiftedCell([NotNull]Point location, Vector2Int cellShift, Rotation rotation)
        {
            return GetObstacleShiftedCellInner(location,rotation, cellShift.x, cellShift.y );
        }
        
        public static Cell GetObstacleShiftedCell([NotNull]Point location, XYModel cellShift, Rotation rotation)
        {
            return GetObstacleShiftedCellInner(location,rotation, cellShift.X, cellShift.Y );
        }

        private static Cell GetObstacleShiftedCellInner(Point location, Rotation rotation, int x, int y)
        {
            // The shift is turned in quarter steps, so (2, 1) at Rotation90 becomes (1, -2).
            // Undefined rotation values throw.
            switch (rotation)
            {
                case Rotation.Rotation0:
                    return location.ToCell(x, y);
                case Rotation.Rotation90:
                    return location.ToCell(y, -x);
                case Rotation.Rotation180:
                    return location.ToCell(-x, -y);
                case Rotation.Rotation270:
                    return location.ToCell(-y, x);
                default:
                    throw new ArgumentOutOfRangeException(nameof(rotation), rotation, null);
            }
        }
    }
}
