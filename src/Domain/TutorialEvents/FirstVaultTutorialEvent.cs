/*
 * Tutorial event for the first vault: it registers for VaultOpened through the messenger's
 * consumer interface, calls RaiseEvent whenever a vault opens, and drops its registration on
 * disposal.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstVaultTutorialEvent : BaseTutorialEvent, IMissionEventConsumer<VaultOpenedEventArgs>
  {
    private readonly MissionMessenger _missionMessenger;

    public FirstVaultTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      // Registering this instance as the consumer is what routes VaultOpened to Consume below.
      _missionMessenger.Register(MissionEvent.VaultOpened, this);
    }

    public void Consume(VaultOpenedEventArgs eventArgs)
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.Remove(MissionEvent.VaultOpened, this);
    }
  }
}
