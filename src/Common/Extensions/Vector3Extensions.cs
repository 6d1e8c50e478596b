/*
 * Turns angles into unit vectors in the XZ plane, tests whether a point lies inside a polygon, and
 * sorts a direction vector into one of four Direction values by its angle in the XZ plane, with an
 * optional rotation offset.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Common.Extensions
{
    public static class Vector3Extensions
    {

        /// <summary>
        /// Returns a Unity forward vector from a radian angle
        /// </summary>
        public static Vector3 UnityForwardFromRadian(this Vector3 vec, float radian)
        {
            // Builds (cos r, 0, -sin r); radian 0 gives +X.
            return new Vector3(Mathf.Cos(radian), 0, -Mathf.Sin(radian));
        }

        /// <summary>
        /// Returns a Unity forward vector from an angle in degrees
        /// </summary>
        public static Vector3 UnityForwardFromAngle(this Vector3 vec, float angle)
        {
            // Shifts by 90° first, so angle 0 gives (0, 0, 1), Unity's forward, and 90 gives (1,
            // 0, 0).
            var radian = (angle - 90) * Mathf.PI / 180;
            return UnityForwardFromRadian(vec, radian);
        }
        
        /// <summary>
        /// Sums the unsigned angle each edge subtends at the point, wrapping from the last vertex
        /// to the first, and reports inside when the total reaches the fixed threshold just below
        /// 2π; a point enclosed by a convex polygon sums to 2π, one outside to less.
        /// </summary>
        public static bool IsInsidePolygon(this Vector3 point, Vector3[] polygonPoints)
        {
            float totalAngle = 0f;
            Vector3 toPointA, toPointB;

            for (int i = 0; i < polygonPoints.Length; i++)
            {
                toPointA = polygonPoints[i] - point;
                toPointB = polygonPoints[(i + 1) % polygonPoints.Length] - point;

                // The dot product is clamped to [-1, 1] because rounding in the normalised vectors
                // can push it past 1, where Acos returns NaN.
                totalAngle += (float)Math.Acos(Mathf.Clamp(Vector3.Dot(toPointA.normalized, toPointB.normalized),-1f,1f));
            }

            return totalAngle >= 6.220353514028915;
        }
            
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Direction GetDirection(this Vector3 moveDirection)
        {
            // Uses x and z only, with the same 45° offset the Vector2 version passes.
            return GetDirection(moveDirection.x, 0, moveDirection.z, 45f);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Direction GetDirection(float x, float y, float z, float angleRotateOffset = 0f)
        {
            var angleRad = Mathf.Atan2(z, x);
            var angle = angleRad * Mathf.Rad2Deg;
            if (angle < 0)
            {
                angle += 360f;
            }
            // After the angle is brought into [0, 360), the offset is added and % 360 wraps it
            // back. With offset 45, +z gives 135 (Top), +x 45 (Right), -x 225 (Left) and -z 315
            // (Bottom); the diagonal x = z = 1 lands on 90 and falls to Right.
            angle += angleRotateOffset;
            angle %= 360f;
            if (Between(90f, 180f, angle))
            {
                return Direction.Top;
            } 
            if (Between(180f, 270f, angle))
            {
                return Direction.Left;
            }
            if (Between(270f, 360f, angle))
            {
                return Direction.Bottom;
            }
            return Direction.Right;
        }

        
        /// <summary>
        /// Open at min and closed at max, so each boundary angle belongs to the lower sector, and 0
        /// matches none and falls to Right.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool Between(float min, float max, float value)
        {
            return min < value && value <= max;
        }
    }
}
