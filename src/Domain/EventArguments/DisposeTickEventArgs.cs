/*
 * Payload-free arguments whose EventCode is MissionEvent.DestroyTick; they carry no other data.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class DisposeTickEventArgs : IMissionEventArgs {
        public MissionEvent EventCode => MissionEvent.DestroyTick;
    }
}
