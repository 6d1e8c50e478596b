/*
 * Raises this tutorial event when the mission has a camp that can still be upgraded and the hand
 * holds a camp-upgrade card at the same moment. Both triggers, a camp being added and a card
 * entering the hand, run the same check of both conditions, so the event fires whichever arrives
 * second. It listens through an event handler and a registered consumer, and Disposed undoes both.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Linq;
using Orx.Core.Domain.Environments;

namespace Orx.Core.Domain.TutorialEvents
{
  public class CampUpgradesTutorialEvent : BaseTutorialEvent,
    IMissionEventConsumer<HandCardAddedEventArgs>
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly IMissionDataManager _missionDataManager;

    public CampUpgradesTutorialEvent(
      TutorialEventModel tutorialEventModel,
      MissionMessenger missionMessenger,
      IMissionDataManager missionDataManager
    ) : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionDataManager = missionDataManager;
      _missionMessenger.OnCampAdded += OnCampAdded;
      _missionMessenger.Register(MissionEvent.HandCardAdded, this);
    }

    public void Consume(HandCardAddedEventArgs eventArgs)
    {
      TryRaiseEvent();
    }

    private void OnCampAdded(object sender, CampAddedEventArgs campAddedEventArgs)
    {
      TryRaiseEvent();
    }

    /// <summary>
    /// Both conditions are read from the mission data each time, so the order in which camps and
    /// cards arrive does not matter.
    /// </summary>
    private void TryRaiseEvent()
    {
      if (HasCampToUpgrade() && HasUpgradeCardInHand())
        RaiseEvent();
    }

    private bool HasCampToUpgrade()
    {
      // A camp qualifies if it can change any one of weapon, dictate or commander.
      return _missionDataManager.Camps
                                .Any(x => x.Value.CanChangeWeapon ||
                                          x.Value.CanChangeDictate ||
                                          x.Value.CanChangeCommander);
    }

    private bool HasUpgradeCardInHand()
    {
      // Hand entries are card ids, resolved through MissionCards before their card type is
      // checked.
      return _missionDataManager.HandCards
                                .Select(x => _missionDataManager.MissionCards[x])
                                .Any(x => x.CardData.CardType.IsCampUpgrade());
    }

    protected override void Disposed()
    {
      base.Disposed();

      _missionMessenger.OnCampAdded -= OnCampAdded;
      // Both subscriptions must be undone, one per trigger path.
      _missionMessenger.Remove(MissionEvent.HandCardAdded, this);
    }
  }
}
