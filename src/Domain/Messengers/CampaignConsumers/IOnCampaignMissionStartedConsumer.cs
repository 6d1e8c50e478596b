/*
 * Campaign consumer notified when a mission of the campaign starts.
 */
namespace Orx.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignMissionStartedConsumer : ICampaignConsumer
    {
        void OnMissionStarted();
    }
}
