/*
 * A story part has a code and a sealed flag, and tries to unseal from progress data and the
 * current points.
 */
namespace Orx.Core.Domain.StoryParts
{
    public interface IStoryPart
    {
        string Code { get; }
        bool IsSealed { get; }
        bool TryUnseal(StoryProgressData storyProgressData, int currentProgressPoints);
    }
}
