/*
 * Mission consumer notified when a mission card model changes; it receives no arguments.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCardModelChangedConsumer : IMissionConsumer
    {
        void OnMissionCardModelChanged();
    }
}
