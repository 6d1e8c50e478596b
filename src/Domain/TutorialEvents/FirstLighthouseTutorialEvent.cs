/*
 * Tutorial event for the first lighthouse: the codes that count as lighthouses come from the
 * event's "LighthouseCodes" setting, and each added building whose model code is in that set calls
 * RaiseEvent.
 */
using System.Collections.Generic;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstLighthouseTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly HashSet<string> _lighthouseCodes;

    public FirstLighthouseTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      // A HashSet gives a constant-time lookup for each added building and collapses any duplicate
      // codes in the setting.
      _lighthouseCodes = new HashSet<string>(tutorialEventModel.Settings["LighthouseCodes"].SettingsStringToCodes());
      _missionMessenger.OnBuildingAdded += OnBuildingAdded;
    }

    private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
    {
      var building = eventArgs.Building;
      // A building whose model is not an IBuildingModel<string> has no string code to match and is
      // ignored.
      if (building.BuildingModel is IBuildingModel<string> lighthouse && _lighthouseCodes.Contains(lighthouse.Code))
        RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.OnBuildingAdded -= OnBuildingAdded;
    }
  }
}
