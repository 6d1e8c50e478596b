/*
 * Plain holder for one removed camp, with no event code or base class.
 */
using Orx.Core.Domain.Camps;

namespace Orx.Core.Domain.EventArguments
{
    public class CampRemovedEventArgs
    {
        public ICamp Camp { get; }

        public CampRemovedEventArgs(ICamp camp)
        {
            Camp = camp;
        }
    }
}
