/*
 * Mission consumer told that an item was removed, identified by its string code.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionItemRemovedConsumer : IMissionConsumer
    {
        void OnItemRemoved(string itemCode);
    }
}
