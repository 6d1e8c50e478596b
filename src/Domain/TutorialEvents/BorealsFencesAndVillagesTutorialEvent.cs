/*
 * Raises this tutorial event when a fence building is added to the mission. It subscribes to
 * OnBuildingAdded on construction and unsubscribes on dispose.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class BorealsFencesAndVillagesTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;

    public BorealsFencesAndVillagesTutorialEvent(
      TutorialEventModel tutorialEventModel,
      MissionMessenger missionMessenger
    ) : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.OnBuildingAdded += OnBuildingAdded;
    }

    private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
    {
      // Only the building type is checked, so any fence raises the event and other building types
      // are ignored.
      if (eventArgs.Building.BuildingModel.Type == BuildingType.Fence)
        RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();

      _missionMessenger.OnBuildingAdded -= OnBuildingAdded;
    }
  }
}
