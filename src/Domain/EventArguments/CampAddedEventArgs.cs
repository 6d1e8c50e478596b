/*
 * Carries the camp that was added, as a read-only ICamp.
 */
using Orx.Core.Domain.Camps;

namespace Orx.Core.Domain.EventArguments
{
    public class CampAddedEventArgs
    {
        public ICamp Camp { get; }

        public CampAddedEventArgs(ICamp camp)
        {
            Camp = camp;
        }
    }
}
