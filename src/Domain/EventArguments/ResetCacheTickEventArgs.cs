/*
 * Payload-free arguments tagged ResetCacheTick. Unlike the BaseTickEventArgs types, they carry no
 * speed or delta.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class ResetCacheTickEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.ResetCacheTick;
    }
}
