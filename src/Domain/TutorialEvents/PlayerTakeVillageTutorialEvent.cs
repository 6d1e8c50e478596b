/*
 * Pairs two tutorial steps on one trigger. When a village opens, the first class raises its own
 * event, builds the second step, announces it in a TutorialEventRaisedEventArgs message and marks
 * it passed in the progress service. The second class only carries its model and subscribes to
 * nothing.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class PlayerTakeVillage1TutorialEvent : BaseTutorialEvent,
    IConsumer<VillageOpenedEventArgs, MissionEvent>
  {
    private readonly IMessenger<MissionEvent> _missionMessenger;
    private readonly TutorialEventModel _additionalTutorialEventModel;
    private readonly ITutorialEventsProgressService _tutorialEventsProgressService;

    public PlayerTakeVillage1TutorialEvent(TutorialEventModel tutorialEventModel,
      TutorialEventModel additionalTutorialEventModel, IMessenger<MissionEvent> missionMessenger,
      ITutorialEventsProgressService tutorialEventsProgressService) : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _tutorialEventsProgressService = tutorialEventsProgressService;
      _additionalTutorialEventModel = additionalTutorialEventModel;
      _missionMessenger.Register(MissionEvent.VillageOpened, this);
    }

    public void Consume(VillageOpenedEventArgs eventArgs)
    {
      // This step's own event goes out before the second step is announced, so listeners see the
      // two in that order.
      RaiseEvent();

      var additionalTutorialEvent = new PlayerTakeVillage2TutorialEvent(_additionalTutorialEventModel);

      _missionMessenger.Invoke(new TutorialEventRaisedEventArgs(additionalTutorialEvent));

      // The second step is marked passed directly here, because it is not a BaseTutorialEvent and
      // has no RaiseEvent of its own.
      _tutorialEventsProgressService.Pass(additionalTutorialEvent.TutorialEventModel.Code);
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.Remove(MissionEvent.VillageOpened, this);
    }
  }

  public class PlayerTakeVillage2TutorialEvent : BaseEntity, ITutorialEvent
  {
    public TutorialEventModel TutorialEventModel { get; }

    public PlayerTakeVillage2TutorialEvent(TutorialEventModel tutorialEventModel)
    {
      TutorialEventModel = tutorialEventModel;
    }
  }
}
