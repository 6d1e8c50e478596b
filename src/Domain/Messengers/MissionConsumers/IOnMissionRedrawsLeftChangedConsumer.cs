/*
 * Receives the change in remaining redraws as a difference rather than as a total.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionRedrawsLeftChangedConsumer : IMissionConsumer
    {
        void OnRedrawsLeftChanged(int difference);
    }
}
