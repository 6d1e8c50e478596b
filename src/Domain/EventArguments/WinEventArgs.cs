/*
 * Payload-free notice tagged Win, carrying no result data.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class WinEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.Win;
    }
}
