/*
 * Mission consumer told that an item was added, identified by its string code.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionItemAddedConsumer : IMissionConsumer
    {
        void OnItemAdded(string itemCode);
    }
}
