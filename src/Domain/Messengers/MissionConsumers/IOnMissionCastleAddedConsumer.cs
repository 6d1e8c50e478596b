/*
 * Mission consumer handed the castle that was added to the mission.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCastleAddedConsumer : IMissionConsumer
    {
        void OnMissionCastleAdded(Castle castle);
    }
}
