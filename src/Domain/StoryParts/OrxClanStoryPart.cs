/*
 * Locks a set of orx clan codes, read from the "OrxClans" setting, while the story part is sealed
 * and unlocks them once it is unsealed.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.StoryParts
{
  public sealed class OrxClanStoryPart : BaseStoryPart
  {
    private const string OrxClansSettingsKey = "OrxClans";

    private readonly string[] _orxClanCollectionCodes;

    public OrxClanStoryPart(StoryPartModel model, int currentProgressPoints, StoryProgressData storyProgressData) 
      : base(model.Code, model.ProgressPointsToUnseal, currentProgressPoints)
    {
      var settings = model.Settings[OrxClansSettingsKey];
      _orxClanCollectionCodes = settings.SettingsStringToCodes();
      
      ProcessData(storyProgressData);
    }

    protected override void ProcessData(StoryProgressData storyProgressData)
    {
      // UnionWith and ExceptWith add or remove all the codes at once; locks are not counted, so
      // unsealing removes a code even if another sealed part also listed it.
      if (IsSealed)
        storyProgressData.LockedOrxClans.UnionWith(_orxClanCollectionCodes);
      else
        storyProgressData.LockedOrxClans.ExceptWith(_orxClanCollectionCodes);
    }
  }
}
