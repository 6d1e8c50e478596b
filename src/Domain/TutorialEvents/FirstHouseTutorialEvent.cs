/*
 * Tutorial event for the first house: it listens to OnBuildingAdded and calls RaiseEvent only for
 * buildings that are houses.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstHouseTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;

    public FirstHouseTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.OnBuildingAdded += OnBuildingAdded;
    }

    private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
    {
      // The property pattern requires the building to implement IHouseBuilding and its IsHouse to
      // be true; any other building, or null, is ignored.
      if (eventArgs.Building is IHouseBuilding { IsHouse: true }) RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.OnBuildingAdded -= OnBuildingAdded;
    }
  }
}
