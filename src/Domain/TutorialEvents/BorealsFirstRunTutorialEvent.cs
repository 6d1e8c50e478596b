/*
 * Raises this tutorial event as soon as the mission messenger reports that the mission has
 * started, with no further condition.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class BorealsFirstRunTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;

    public BorealsFirstRunTutorialEvent(
      TutorialEventModel tutorialEvent,
      MissionMessenger missionMessenger
    ) : base(tutorialEvent, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.OnMissionInit += OnMissionInit;
    }

    /// <summary>
    /// Fires on the first OnMissionInit; RaiseEvent's guard makes later inits do nothing.
    /// </summary>
    private void OnMissionInit(object sender, System.EventArgs e)
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();

      _missionMessenger.OnMissionInit -= OnMissionInit;
    }
  }
}
