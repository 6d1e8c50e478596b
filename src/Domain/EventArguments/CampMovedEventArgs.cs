/*
 * Carries the movable camp that moved, set once when constructed.
 */
using Orx.Core.Domain.Camps;

namespace Orx.Core.Domain.EventArguments
{
    public class CampMovedEventArgs
    {
        public IMovableCamp Camp { get; }

        public CampMovedEventArgs(IMovableCamp camp)
        {
            Camp = camp;
        }
    }
}
