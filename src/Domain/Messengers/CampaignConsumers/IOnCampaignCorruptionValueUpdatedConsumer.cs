/*
 * Campaign consumer notified of a corruption value update; the new value is not passed.
 */
namespace Orx.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignCorruptionValueUpdatedConsumer : ICampaignConsumer
    {
        void OnCorruptionValueUpdated();
    }
}
