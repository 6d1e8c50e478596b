/*
 * Carries the tile building that was added, fixed at construction and exposed read-only.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class BuildingAddedEventArgs
    {
        public ITileBuilding Building { get; }

        public BuildingAddedEventArgs(ITileBuilding building)
        {
            Building = building;
        }
    }
}
