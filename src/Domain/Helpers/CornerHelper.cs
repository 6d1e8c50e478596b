/*
 * Works out grid corners from tile locations and castle parts. GetRandomCornerFromLocations looks
 * for a corner whose surrounding locations all lie in a given set. For castles, each part's
 * building sides are rotated by its tile's rotation and mapped to the corners that part touches.
 * GetCastleCornerConnections then counts how many parts touch each corner. Corners come from a
 * location through ToCorner offsets of plus or minus 0.5 on each axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.Extensions;

namespace Orx.Core.Domain.Helpers {
    public static class CornerHelper {
        /// <summary>
        ///     Gets first playable corner
        /// </summary>
        public static Corner GetRandomCornerFromLocations( HashSet<Point> locations, System.Random random ) {
            // Sets with fewer than four locations skip the search and return null.
            if ( locations.Count < 4 ) {
                return null;
            }

            //If we don't OrderByRandom, CircleService always tries to find corner as top right.
            foreach ( Point location in locations.OrderByRandom( random ) ) {
                Corner[] locationCorners = location.GetCorners();
                foreach ( Corner corner in locationCorners ) {
                    Point[] connectedLocations = corner.GetConnectedLocation();
                    // A corner counts only when every location from GetConnectedLocation is in the
                    // set, and the first such corner found is returned.
                    bool cornerOccupied = connectedLocations.All( locations.Contains );
                    if ( cornerOccupied ) {
                        return corner;
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// This method returns all corner connections from castle.
        /// We usually need to know how many parts builded on each corner.
        /// </summary>
        public static Dictionary<Corner, int> GetCastleCornerConnections( Castle castle, bool getFullCorner ) {
            var cornerCounts = new Dictionary<Corner, int>();

            foreach ( CastlePart castlePart in castle.CastleParts ) {
                // Four-sided parts return null when getFullCorner is false, and such parts add
                // nothing to the counts.
                IEnumerable<Corner> corners = GetCornersForCastlePart( castlePart, getFullCorner );
                if (corners == null) {
                    continue;
                }

                foreach ( Corner corner in corners ) {
                    if ( cornerCounts.ContainsKey( corner ) ) {
                        // Each part adds one for each corner it touches; for example, two parts
                        // sharing a corner leave a count of 2 there.
                        cornerCounts[corner]++;
                    }
                    else {
                        cornerCounts.Add( corner, 1 );
                    }
                }
            }

            return cornerCounts;
        }

        /// <summary>
        /// This method returns corners for each building sides.
        /// </summary>
        /// <param name="getAllCorner">If the castlePart has Orthogonal corner. If you set false for this parameter, you can skip orthogonal corners.</param>
        public static IEnumerable<Corner> GetCornersForCastlePart( CastlePart castlePart, bool getAllCorner ) {
            // Sides are in the building's own orientation and are rotated below before they are
            // mapped to corners.
            Direction[] currentSides = castlePart.BuildingModel.Sides;

            if ( currentSides.IsNullOrEmpty() ) {
                // A building with no sides touches every corner of its location.
                return castlePart.Location.GetCorners();
            }

            Direction[] rotatedSides = castlePart.TileBuilding.Rotation.RotateDirections( currentSides );

            switch ( rotatedSides.Length ) {
                case 1:
                    return GetCornersForOneSideCastlePart( rotatedSides[0], castlePart.Location );
                case 2:
                    // A difference of 2 is treated as opposite sides, which touch all corners; any
                    // other pair is handled as two adjacent sides.
                    int diff = Math.Abs( (int)rotatedSides[0] - (int)rotatedSides[1] );
                    return diff == 2
                        //North and South
                        //East and West
                        ? castlePart.Location.GetCorners()
                        : GetCornerForTwoOrthoSideCastlePart( rotatedSides, castlePart.Location, getAllCorner );
                case 3:
                    return castlePart.Location.GetCorners();
                case 4:
                    // Four sides give corners only when getAllCorner is true and null otherwise,
                    // so callers must handle null.
                    return getAllCorner ? castlePart.Location.GetCorners() : null;
                default:
                    // Reached only for five or more sides, since null or empty arrays returned
                    // earlier.
                    throw new ArgumentOutOfRangeException( $"Invalid sides {string.Join( ", ", currentSides )}" );
            }
        }

        /// <summary>
        /// Returns the two corners at the ends of the given side; for example, Top gives offsets
        /// (0.5, 0.5) and (-0.5, 0.5), both with y offset 0.5.
        /// </summary>
        private static IEnumerable<Corner> GetCornersForOneSideCastlePart( Direction rotatedSide, Point location ) {
            var allCorners = new List<Corner>();
            switch ( rotatedSide ) {
                case Direction.Top:
                    //North
                    allCorners.Add( location.ToCorner( 0.5m, 0.5m ) );
                    allCorners.Add( location.ToCorner( -0.5m, 0.5m ) );
                    break;
                case Direction.Right:
                    //East
                    allCorners.Add( location.ToCorner( -0.5m, 0.5m ) );
                    allCorners.Add( location.ToCorner( -0.5m, -0.5m ) );
                    break;
                case Direction.Bottom:
                    //South
                    allCorners.Add( location.ToCorner( -0.5m, -0.5m ) );
                    allCorners.Add( location.ToCorner( 0.5m, -0.5m ) );
                    break;
                case Direction.Left:
                    //West
                    allCorners.Add( location.ToCorner( 0.5m, 0.5m ) );
                    allCorners.Add( location.ToCorner( 0.5m, -0.5m ) );
                    break;
                default:
                    throw new ArgumentOutOfRangeException( nameof( rotatedSide ), rotatedSide, null );
            }

            return allCorners;
        }

        /// <summary>
        /// Top with Left and Bottom with Right share one diagonal pair of corners, while Top with
        /// Right and Bottom with Left share the other; getAllCorner adds a third corner for each
        /// pair. A pair matching none of these, such as two equal sides, gives an empty list.
        /// </summary>
        private static IEnumerable<Corner> GetCornerForTwoOrthoSideCastlePart( Direction[] rotatedSides, Point location, bool getAllCorner = false ) {
            var allCorners = new List<Corner>();
            if ( CheckOrthoSides( rotatedSides, Direction.Top, Direction.Left ) ) {
                allCorners.Add( location.ToCorner( -0.5m, 0.5m ) );
                allCorners.Add( location.ToCorner( 0.5m, -0.5m ) );
                if ( getAllCorner ) {
                    allCorners.Add( location.ToCorner( 0.5m, 0.5m ) );
                }
            }
            else if ( CheckOrthoSides( rotatedSides, Direction.Bottom, Direction.Right ) ) {
                allCorners.Add( location.ToCorner( -0.5m, 0.5m ) );
                allCorners.Add( location.ToCorner( 0.5m, -0.5m ) );
                if ( getAllCorner ) {
                    allCorners.Add( location.ToCorner( -0.5m, -0.5m ) );
                }
            }
            else if ( CheckOrthoSides( rotatedSides, Direction.Top, Direction.Right ) ) {
                allCorners.Add( location.ToCorner( 0.5m, 0.5m ) );
                allCorners.Add( location.ToCorner( -0.5m, -0.5m ) );
                if ( getAllCorner ) {
                    allCorners.Add( location.ToCorner( -0.5m, 0.5m ) );
                }
            }
            else if ( CheckOrthoSides( rotatedSides, Direction.Bottom, Direction.Left ) ) {
                allCorners.Add( location.ToCorner( 0.5m, 0.5m ) );
                allCorners.Add( location.ToCorner( -0.5m, -0.5m ) );
                if ( getAllCorner ) {
                    allCorners.Add( location.ToCorner( 0.5m, -0.5m ) );
                }
            }
            return allCorners;
        }

        private static bool CheckOrthoSides( Direction[] rotatedSides, Direction directionOne, Direction directionTwo ) {
            // Matches the pair in either order and reads only the first two entries.
            return rotatedSides[0] == directionOne && rotatedSides[1] == directionTwo ||
                   rotatedSides[1] == directionOne && rotatedSides[0] == directionTwo;
        }
    }
}
