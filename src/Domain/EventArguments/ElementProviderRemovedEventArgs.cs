/*
 * Names a removed IElementProvider and an ElementCode, tagged ElementProviderRemoved. Unlike
 * ElementProviderAddedEventArgs, it holds an ElementCode rather than an Element.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class ElementProviderRemovedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.ElementProviderRemoved;

        public IElementProvider Provider  { get; }
        public ElementCode ElementCode { get; }

        public ElementProviderRemovedEventArgs(IElementProvider provider, ElementCode elementCode)
        {
            Provider = provider;
            ElementCode = elementCode;
        }
    }
}
