/*
 * Tutorial event raised at mission start when the campaign deck holds an adviser card. The deck is
 * checked once at construction, and only then does the event register for OnMissionInit, which
 * calls RaiseEvent.
 */
using System.Linq;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class MissionStartsWithAdvisorTutorialEvent : BaseTutorialEvent, IOnMissionInitConsumer
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly bool _hasAdvisorInDeck;

    public MissionStartsWithAdvisorTutorialEvent(TutorialEventModel tutorialEventModel,
      CampaignService campaignService, MissionMessenger missionMessenger) : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _hasAdvisorInDeck =
        campaignService.Campaign.Cards.Any(x => x.Value.CardData.CardType == CardType.Adviser);

      // With no adviser card nothing is registered, so this event stays silent for the whole
      // mission.
      if (_hasAdvisorInDeck) missionMessenger.Register(this);
    }

    public void OnMissionInit()
    {
      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      // The same flag guards removal, so Remove is called only for a registration that was made.
      if (_hasAdvisorInDeck) _missionMessenger.Remove(this);
    }
  }
}
