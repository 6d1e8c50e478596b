/*
 * Tutorial event for the first castle: it registers with the messenger as a CastleAdded consumer
 * and calls RaiseEvent when a castle that is not a mission objective is added.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstCastleTutorialEvent : BaseTutorialEvent, IMissionEventConsumer<CastleAddedEventArgs>
  {
    private readonly MissionMessenger _missionMessenger;

    public FirstCastleTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.Register(MissionEvent.CastleAdded, this);
    }

    public void Consume(CastleAddedEventArgs eventArgs)
    {
      // Castles that are mission objectives are skipped, and the event keeps waiting for the next
      // castle.
      if (eventArgs.Castle.IsMissionObjective) return;
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.Remove(MissionEvent.CastleAdded, this);
    }
  }
}
