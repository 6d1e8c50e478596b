/*
 * Raises this tutorial event when a spell card is played whose spawn targets include a circle
 * platform. It listens to OnCardPlayed from construction until dispose.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class BorealsRelicsAndCirclesTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;

    public BorealsRelicsAndCirclesTutorialEvent(
      TutorialEventModel tutorialEventModel,
      MissionMessenger missionMessenger
    ) : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionMessenger.OnCardPlayed += OnCardPlayed;
    }

    private void OnCardPlayed(object sender, CardPlayedEventArgs eventArgs)
    {
      var card = eventArgs.MissionCard.CardData;
      // The null check lets spells without spawn targets fail quietly instead of throwing inside
      // the handler.
      if (card.CardType == CardType.Spell && card.CardSpawnTargets != null && card.CardSpawnTargets.Contains(EntityType.CirclePlatform))
        RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();

      _missionMessenger.OnCardPlayed -= OnCardPlayed;
    }
  }
}
