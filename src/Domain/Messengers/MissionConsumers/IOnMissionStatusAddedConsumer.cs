/*
 * Mission consumer handed a status when it is added to the mission.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionStatusAddedConsumer : IMissionConsumer
    {
        void OnStatusAdded(Status status);
    }
}
