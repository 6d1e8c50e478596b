/*
 * Campaign consumer notified when a card is removed; it receives no arguments.
 */
namespace Orx.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignCardRemovedConsumer : ICampaignConsumer
    {
        void OnCardRemoved();
    }
}
