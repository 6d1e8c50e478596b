/*
 * Mission event carrying the Castle instance that was added, so listeners can register or display
 * the new castle.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class CastleAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.CastleAdded;

        public Castle Castle { get; }

        public CastleAddedEventArgs(Castle castle)
        {
            Castle = castle;
        }
    }
}
