/*
 * Base for tutorial events: holds the tutorial model and the mission messenger, and lets
 * subclasses announce the event through a TutorialEventRaisedEventArgs message at most once per
 * instance.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public abstract class BaseTutorialEvent : BaseEntity, ITutorialEvent
  {
    private readonly IMessenger<MissionEvent> _messenger;

    private bool _raised;

    public TutorialEventModel TutorialEventModel { get; }

    protected BaseTutorialEvent(
      TutorialEventModel tutorialEventModel,
      IMessenger<MissionEvent> messenger
    )
    {
      TutorialEventModel = tutorialEventModel;
      _messenger = messenger;
    }

    protected void RaiseEvent()
    {
      // Later triggers are ignored, so subclasses can call RaiseEvent whenever their condition
      // holds.
      if (_raised)
        return;

      _raised = true;
      _messenger.Invoke(new TutorialEventRaisedEventArgs(this));
    }
  }
}
