/*
 * Carries the status that was removed, read-only after construction.
 */
namespace Orx.Core.Domain.EventArguments
{
    public class StatusRemovedEventArgs
    {
        public Status Status { get; }

        public StatusRemovedEventArgs(Status status)
        {
            Status = status;
        }
    }
}
