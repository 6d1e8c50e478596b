/*
 * A story part for models with an undefined type: the base keeps its code and unseal threshold,
 * and any story progress data is ignored.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.StoryParts
{
    public sealed class PlaceholderStoryPart : BaseStoryPart
    {
        public PlaceholderStoryPart(StoryPartModel model, int currentProgressPoints) : base(model.Code, model.ProgressPointsToUnseal, currentProgressPoints)
        {
        }

        protected override void ProcessData(StoryProgressData storyProgressData)
        {
        }
    }
}
