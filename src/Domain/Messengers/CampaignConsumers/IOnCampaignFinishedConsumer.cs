/*
 * Campaign consumer notified when the campaign finishes; it receives no arguments.
 */
namespace Orx.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignFinishedConsumer : ICampaignConsumer
    {
        void OnCampaignFinished();
    }
}
