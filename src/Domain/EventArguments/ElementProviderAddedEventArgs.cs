/*
 * Announces an IElementProvider together with an Element value under the ElementProviderAdded
 * code. Both are read-only once the constructor assigns them.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class ElementProviderAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.ElementProviderAdded;

        public IElementProvider Provider { get; }
        public Element Element { get; }

        public ElementProviderAddedEventArgs(IElementProvider provider, Element element)
        {
            Provider = provider;
            Element = element;
        }
    }
}
