/*
 * Tutorial event for the first blocked tile: it registers as a LocationBlocked consumer on the
 * mission messenger and calls RaiseEvent on every such event without reading its arguments.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstTileBlockedTutorialEvent : BaseTutorialEvent, IMissionEventConsumer<LocationBlockedEventArgs>
  {
    private readonly MissionMessenger _missionMessenger;

    public FirstTileBlockedTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.Register(MissionEvent.LocationBlocked, this);
    }

    public void Consume(LocationBlockedEventArgs eventArgs)
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      // This Remove mirrors the constructor's Register, using the same event key and the same
      // instance.
      _missionMessenger.Remove(MissionEvent.LocationBlocked, this);
    }
  }
}
