/*
 * Tutorial event for placing a camp: it subscribes to the messenger's OnCampAdded event and calls
 * RaiseEvent for every camp added, without checking which camp it is.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstCampTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;

    public FirstCampTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.OnCampAdded += OnCampAdded;
    }

    private void OnCampAdded(object sender, CampAddedEventArgs e)
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      // Unhooking the handler keeps later camp additions from calling into this disposed event.
      _missionMessenger.OnCampAdded -= OnCampAdded;
    }
  }
}
