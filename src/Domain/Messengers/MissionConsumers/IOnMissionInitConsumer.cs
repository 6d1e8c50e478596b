/*
 * Mission consumer notified when the mission initialises; it receives no arguments.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionInitConsumer : IMissionConsumer
    {
        void OnMissionInit();
    }
}
