/*
 * Mission event carrying the grid point that became blocked, so listeners can update pathing or
 * visuals for that location.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class LocationBlockedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.LocationBlocked;

        public Point Location { get; }

        public LocationBlockedEventArgs(Point location)
        {
            Location = location;
        }
    }
}
