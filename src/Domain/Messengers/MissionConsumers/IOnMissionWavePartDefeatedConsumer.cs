/*
 * Mission consumer handed the wave part that was defeated.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionWavePartDefeatedConsumer : IMissionConsumer
    {
        void OnWavePartDefeated(WavePart wavePart);
    }
}
