/*
 * Ties one ascension code to a story part: while the part is sealed the code sits in
 * LockedAscensions, and once it is unsealed the code is removed.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.StoryParts
{
  public sealed class AscensionStoryPart : BaseStoryPart
  {
    private const string AscensionCodeSettingsKey = "AscensionCode";
    
    private readonly string _ascensionCode;

    public AscensionStoryPart(StoryPartModel model, int currentProgressPoints, StoryProgressData storyProgressData) 
      : base(model.Code, model.ProgressPointsToUnseal, currentProgressPoints)
    {
      _ascensionCode = model.Settings[AscensionCodeSettingsKey];
      
      // Called here rather than from the base constructor because _ascensionCode is only set after
      // the base constructor has run.
      ProcessData(storyProgressData);
    }

    protected override void ProcessData(StoryProgressData storyProgressData)
    {
      if (IsSealed)
        storyProgressData.LockedAscensions.Add(_ascensionCode);
      else
        storyProgressData.LockedAscensions.Remove(_ascensionCode);
    }
  }
}
