/*
 * Tutorial event tied to playing cards: it counts OnCardPlayed notifications and calls RaiseEvent
 * once the count reaches the "CardsPlayedCount" setting.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class RedrawTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly int _cardsToPlay;

    private int _cardsPlayed;

    public RedrawTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _cardsToPlay = int.Parse(tutorialEventModel.Settings["CardsPlayedCount"]);
      missionMessenger.OnCardPlayed += OnCardPlayed;
    }

    private void OnCardPlayed(object sender, CardPlayedEventArgs e)
    {
      _cardsPlayed++;
      // With CardsPlayedCount 3, the first and second cards return early and the third raises; the
      // count keeps rising, so every later card also calls RaiseEvent.
      if (_cardsPlayed < _cardsToPlay) return;

      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.OnCardPlayed -= OnCardPlayed;
    }
  }
}
