namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    /// <summary>
    /// A view-side consumer of the mission's back messages.
    /// </summary>
    public interface IMissionConsumer : IConsumer
    {
    }
}
