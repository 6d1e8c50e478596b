/*
 * Tutorial event for orx taking a village: it registers with the messenger for
 * VillageToOrxSpawnPoint and calls RaiseEvent on each such event. It depends only on the
 * IMessenger<MissionEvent> interface, not on the concrete MissionMessenger.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class OrxTakeVillageTutorialEvent : BaseTutorialEvent, IConsumer<VillageToOrxSpawnPointEventArgs, MissionEvent>
  {
    private readonly IMessenger<MissionEvent> _missionMessenger;

    public OrxTakeVillageTutorialEvent(TutorialEventModel tutorialEventModel,
      IMessenger<MissionEvent> missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.Register(MissionEvent.VillageToOrxSpawnPoint, this);
    }

    public void Consume(VillageToOrxSpawnPointEventArgs eventArgs)
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.Remove(MissionEvent.VillageToOrxSpawnPoint, this);
    }
  }
}
