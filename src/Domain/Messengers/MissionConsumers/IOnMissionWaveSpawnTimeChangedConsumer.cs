/*
 * Receives the change in wave spawn time as a delta, not as the new time.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionWaveSpawnTimeChangedConsumer : IMissionConsumer
    {
        void OnWaveSpawnTimeChanged(int timeDelta);
    }
}
