/*
 * Mission consumer handed a status whose value was updated.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionStatusUpdatedConsumer : IMissionConsumer
    {
        void OnStatusUpdated(Status status);
    }
}
