/*
 * Mission consumer handed a castle part when one is added.
 */
namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionOnCastlePartAddedConsumer : IMissionConsumer
    {
        void OnCastlePartAdded(CastlePart castlePart);
    }
}
