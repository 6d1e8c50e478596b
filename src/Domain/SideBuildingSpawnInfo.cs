/*
 * Immutable bundle telling where a side tile building spawns, whether it starts hidden, and which
 * ground types surround it; the sides array is kept by reference, not copied.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class SideBuildingSpawnInfo
    {
        public TileBuilding TileBuilding { get; }
        public Point Location { get; }
        public bool SideBuildingIsHidden { get; }
        public GroundType[] LocationSides { get; }

        public SideBuildingSpawnInfo(TileBuilding tileBuilding, Point location, bool sideBuildingIsHidden, GroundType[] locationSides)
        {
            TileBuilding = tileBuilding;
            Location = location;
            SideBuildingIsHidden = sideBuildingIsHidden;
            LocationSides = locationSides;
        }
    }
}
