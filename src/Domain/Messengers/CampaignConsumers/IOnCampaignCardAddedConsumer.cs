/*
 * Campaign consumer notified when a card is added; no card data is passed.
 */
namespace Orx.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignCardAddedConsumer : ICampaignConsumer
    {
        void OnCardAdded();
    }
}
