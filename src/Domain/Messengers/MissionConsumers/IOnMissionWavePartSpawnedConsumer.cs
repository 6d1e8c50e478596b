/*
 * Mission consumer handed the wave part that has spawned.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionWavePartSpawnedConsumer : IMissionConsumer
    {
        void OnMissionWavePartSpawned(WavePart wave);
    }
}
