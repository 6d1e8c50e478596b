/*
 * Carries the road that was completed, read-only after construction.
 */
namespace Orx.Core.Domain.EventArguments
{
    public class RoadCompletedEventArgs
    {
        public Road Road { get; }

        public RoadCompletedEventArgs(Road road)
        {
            Road = road;
        }
    }
}
