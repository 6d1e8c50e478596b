namespace Orx.Core.Domain.Messengers.CampaignConsumers
{
    /// <summary>
    /// A view-side consumer of the campaign's back messages.
    /// </summary>
    public interface ICampaignConsumer : IConsumer
    {
    }
}
