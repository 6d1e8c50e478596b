/*
 * Declares a located gold generator with alternative locations, the gold it has left, and whether
 * it is empty.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain
{
    public interface IGoldGeneratorWithLocation:IGoldGenerator
    {
        bool IsEmpty { get; }

        Point Location { get; }
        Point[] AlternativeLocations { get; }

        int GetGoldLeft();
    }
}
