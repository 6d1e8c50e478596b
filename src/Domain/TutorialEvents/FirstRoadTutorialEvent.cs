/*
 * Tutorial event for the first road: every OnRoadCompleted notification from the messenger calls
 * RaiseEvent, whatever road was completed.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstRoadTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;

    public FirstRoadTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) : base(
      tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.OnRoadCompleted += OnRoadCompleted;
    }

    private void OnRoadCompleted(object sender, RoadCompletedEventArgs roadCompletedEventArgs)
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      // Removing the handler keeps later road completions from reaching this disposed event.
      _missionMessenger.OnRoadCompleted -= OnRoadCompleted;
    }
  }
}
