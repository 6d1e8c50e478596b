/*
 * Payload-free notice tagged VillageToOrxSpawnPoint; it does not identify any village.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class VillageToOrxSpawnPointEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.VillageToOrxSpawnPoint;
    }
}
