/*
 * Holds the seal state that every story part shares. A part starts sealed when the current
 * progress points are below its threshold: with a threshold of 10, 7 points is sealed and 10 is
 * not.
 */
namespace Orx.Core.Domain.StoryParts
{
  public abstract class BaseStoryPart : IStoryPart
  {
    private readonly int _progressPointsToUnseal;

    protected abstract void ProcessData(StoryProgressData storyProgressData);
    public string Code { get; }
    public bool IsSealed { get; private set; }

    protected BaseStoryPart(string code, int progressPointsToUnseal, int currentProgressPoints)
    {
      Code = code;
      _progressPointsToUnseal = progressPointsToUnseal;

      if (currentProgressPoints >= progressPointsToUnseal) return;

      IsSealed = true;
    }

    public bool TryUnseal(StoryProgressData storyProgressData, int currentProgressPoints)
    {
      // Returns false both for an already unsealed part and for too few points, so a repeated call
      // does not rerun ProcessData.
      if (!IsSealed || currentProgressPoints < _progressPointsToUnseal) return false;

      IsSealed = false;
      ProcessData(storyProgressData);
      return true;
    }
  }
}
