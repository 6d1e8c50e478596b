/*
 * Locks the orx commander codes from the "OrxCodes" setting in LockedOrxCommanders while the story
 * part is sealed and unlocks them once it is unsealed.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.StoryParts
{
  public sealed class OrxCommanderStoryPart : BaseStoryPart
  {
    private const string OrxCodesSettingsKey = "OrxCodes";

    private readonly string[] _orxCodes;
    

    public OrxCommanderStoryPart(StoryPartModel model, int currentProgressPoints, StoryProgressData storyProgressData) 
      : base(model.Code, model.ProgressPointsToUnseal, currentProgressPoints)
    {
      var settings = model.Settings?[OrxCodesSettingsKey];
      
      // A null Settings map (through ?.) or an empty setting yields no codes, and ProcessData then
      // leaves LockedOrxCommanders unchanged.
      _orxCodes = !string.IsNullOrEmpty(settings) ? settings.SettingsStringToCodes() : System.Array.Empty<string>();
      
      ProcessData(storyProgressData);
    }

    protected override void ProcessData(StoryProgressData storyProgressData)
    {
      if (IsSealed)
        storyProgressData.LockedOrxCommanders.UnionWith(_orxCodes);
      else
        storyProgressData.LockedOrxCommanders.ExceptWith(_orxCodes);
    }
  }
}
