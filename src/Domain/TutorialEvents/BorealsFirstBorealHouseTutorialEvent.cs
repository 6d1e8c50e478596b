/*
 * Raises this tutorial event when a boreal camp is added, and the unit's experience decides
 * whether it counts. With withExperience set, only a unit with experience above zero matches;
 * otherwise only a unit with zero experience matches.
 */
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class BorealsFirstBorealHouseTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _messenger;
    /// <summary>
    /// Picks which of the two experience cases below triggers the event.
    /// </summary>
    private readonly bool _withExperience;

    public BorealsFirstBorealHouseTutorialEvent(
      TutorialEventModel tutorialEventModel,
      MissionMessenger messenger,
      bool withExperience
    ) : base(tutorialEventModel, messenger)
    {
      _messenger = messenger;
      _withExperience = withExperience;
      _messenger.OnCampAdded += OnCampAdded;
    }

    private void OnCampAdded(object sender, CampAddedEventArgs eventArgs)
    {
      // Camps that are not IBorealCamp are ignored.
      if (!(eventArgs.Camp is IBorealCamp borealCamp))
        return;

      if (_withExperience && borealCamp.Unit.Experience > 0 ||
          !_withExperience && borealCamp.Unit.Experience == 0)
        RaiseEvent();
    }


    protected override void Disposed()
    {
      base.Disposed();

      _messenger.OnCampAdded -= OnCampAdded;
    }
  }
}
