/*
 * Data-free mission event for a deck reshuffle; Empty builds a new instance on every access rather
 * than sharing one.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class DeckReshuffledEventArgs : IMissionEventArgs
    {
        public static DeckReshuffledEventArgs Empty => new DeckReshuffledEventArgs();
        public MissionEvent EventCode => MissionEvent.DeckReshuffled;
    }
}
