/*
 * Reports a provider whose element code moved from OldElementCode to NewElementCode, under the
 * ElementProviderChanged code.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class ElementProviderChangedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.ElementProviderChanged;

        public IElementProvider Provider { get; }
        public ElementCode NewElementCode { get; }
        public ElementCode OldElementCode { get; }

        /// <summary>
        /// Parameter order is new then old. Swapping them at a call site silently inverts the
        /// change, for example passing (old, new) reports the move backwards.
        /// </summary>
        public ElementProviderChangedEventArgs(IElementProvider provider, ElementCode newElementCode, ElementCode oldElementCode)
        {
            Provider = provider;
            NewElementCode = newElementCode;
            OldElementCode = oldElementCode;
        }
    }
}
