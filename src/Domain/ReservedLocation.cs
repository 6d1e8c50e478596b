/*
 * Immutable record of a reserved map point and whether a tile with roads may still spawn there.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain
{
    public class ReservedLocation
    {
        public Point Location { get; }
        public bool CanSpawnTileWithRoads { get; }

        public ReservedLocation(Point location, bool canSpawnTileWithRoads)
        {
            Location = location;
            CanSpawnTileWithRoads = canSpawnTileWithRoads;
        }
    }
}
