/*
 * Carries the road part that was added, set once when built.
 */
namespace Orx.Core.Domain.EventArguments
{
    public class RoadPartAddedEventArgs
    {
        public RoadPart RoadPart { get; }

        public RoadPartAddedEventArgs(RoadPart roadPart)
        {
            RoadPart = roadPart;
        }
    }
}
