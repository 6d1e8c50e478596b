/*
 * Mission event with no data; listeners identify it only by its CampAllUnitsDestroyed event code.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class CampAllUnitsDestroyedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.CampAllUnitsDestroyed;
    }
}
