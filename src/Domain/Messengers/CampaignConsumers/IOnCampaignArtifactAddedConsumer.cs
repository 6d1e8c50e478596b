/*
 * Campaign consumer told when an artifact is added, receiving the artifact's code.
 */
namespace Orx.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignArtifactAddedConsumer : ICampaignConsumer
    {
        void OnArtifactAdded(string artifactCode);
    }
}
