/*
 * Tutorial event raised when a quest completes: it registers as a QuestCompleted consumer and
 * calls RaiseEvent for every completed quest, without checking which quest it was.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class VaultQuestCompletedTutorialEvent:BaseTutorialEvent, IMissionEventConsumer<QuestCompletedEventArgs> 
  {
    private readonly MissionMessenger _missionMessenger;

    public VaultQuestCompletedTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) : 
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.Register(MissionEvent.QuestCompleted, this);
    }
    
    public void Consume(QuestCompletedEventArgs eventArgs)
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      // Dropping the registration keeps later quest completions from reaching this disposed event.
      _missionMessenger.Remove(MissionEvent.QuestCompleted, this);
    }
  }
}
