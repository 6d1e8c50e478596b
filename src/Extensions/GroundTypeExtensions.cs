/*
 * Tile-side checks on arrays of ground types, one entry per tile side. They find NomadLand sides
 * and test whether two side arrays fit under some rotation, with GroundType.Any matching any side.
 */
using Orx.Core.Common.Extensions;
using static Orx.Core.Constants;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Extensions
{
    public static class GroundTypeExtensions
    {
        /// <summary>
        /// Reads exactly TileSideCount entries, so a shorter array throws IndexOutOfRangeException
        /// and entries past that count are ignored.
        /// </summary>
        public static bool HasNomadLandSides(this GroundType[] sides)
        {
            for (int i = 0; i < TileSideCount; i++)
            {
                if (sides[i] == GroundType.NomadLand)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries each rotation from EnumValues.Rotations in order, rotates sides1 by it and
        /// compares position by position with sides2, treating Any on either side as a match. It
        /// returns true with the first rotation that fits. On no match, matchRotation holds the
        /// last rotation tried; for an empty sides1 it stays Rotation0.
        /// </summary>
        public static bool TileSidesMatch(this GroundType[] sides1, GroundType[] sides2, out Rotation matchRotation)
        {
            matchRotation = Rotation.Rotation0;
            bool isMatch = false;
            for (int sideCount = sides1.Length, sideIndex = 0; sideIndex < sideCount; sideIndex++)
            {
                foreach (Rotation rotation in EnumValues.Rotations)
                {
                    matchRotation = rotation;

                    GroundType[] rotatedSides = sides1.RotateSides((int) rotation);

                    // The comparison runs over sides2's length, so the rotated sides1 must be at
                    // least that long.
                    int otherSideCount = sides2.Length;
                    bool match = true;
                    for (int neighborSideIndex = 0; neighborSideIndex < otherSideCount; neighborSideIndex++)
                    {
                        if ((rotatedSides[neighborSideIndex] != GroundType.Any)
                            && (sides2[neighborSideIndex] != GroundType.Any)
                            && (rotatedSides[neighborSideIndex] != sides2[neighborSideIndex]))
                        {
                            match = false;
                            break;
                        }
                    }

                    if (match)
                    {
                        isMatch = true;
                        break;
                    }
                }

                if (isMatch)
                {
                    break;
                }
            }

            return isMatch;
        }
    }
}
