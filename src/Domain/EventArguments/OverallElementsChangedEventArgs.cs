/*
 * Payload-free notice tagged OverallElementChanged; receivers get the code and no further data.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class OverallElementsChangedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.OverallElementChanged;
    }
}
