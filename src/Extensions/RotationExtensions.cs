/*
 * Rotation helpers for four quarter-turn values: advancing a rotation, turning directions against
 * it, and giving the matching Unity rotation about the Y axis.
 */
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Extensions
{
    public static class RotationExtensions
    {
        /// <summary>
        /// Wraps only once, so results stay in 0–3 only for sums up to 7. For example, value 3 plus
        /// 2 gives 5, which wraps to 1.
        /// </summary>
        public static Rotation Rotate(this Rotation rotation, int rotationIndex)
        {
            int rotationInt = (int) rotation + rotationIndex;
            if (rotationInt > 3)
            {
                rotationInt -= 4;
            }

            return (Rotation) rotationInt;
        }
        
        public static Direction[] RotateDirections(this Rotation rotation, Direction[] directionsToRotate)
        {
            Direction[] rotatedDirections = new Direction[directionsToRotate.Length];
            for (int i = 0; i < directionsToRotate.Length; i++)
            {
                Direction direction = directionsToRotate[i];
                // Subtracts the rotation, turning directions the opposite way; adding 4 first
                // keeps the value non-negative. For example, rotation value 1 and direction value
                // 0 give 3.
                int rotatedValue = 4 - (int) rotation + (int) direction;
                if (rotatedValue > 3)
                {
                    rotatedValue -= 4;
                }

                rotatedDirections[i] = (Direction) rotatedValue;
            }

            return rotatedDirections;
        }
        
        /// <summary>
        /// Rotation90 and Rotation270 map to 270 and 90 degrees, the reverse sense of their names.
        /// Rotation0 and any unlisted value give no rotation.
        /// </summary>
        public static Quaternion GetQuaternion(this Rotation rotation)
        {
            switch (rotation)
            {
                case Rotation.Rotation90:
                    return Quaternion.Euler(0, 270, 0);
                case Rotation.Rotation180:
                    return Quaternion.Euler(0, 180, 0);
                case Rotation.Rotation270:
                    return Quaternion.Euler(0, 90, 0);
                default:
                    return Quaternion.Euler(0, 0, 0);
            }
        }
    }
}
