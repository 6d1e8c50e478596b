/*
 * Builds the mission tutorial event object for a tutorial event model. It matches the model's Code
 * against a fixed list and passes each concrete class only the services that class takes, such as
 * the wave service, the campaign service or the data managers. Constructors such as
 * RedrawTutorialEvent's and FirstWaveTutorialEvent's hook into the messenger, so creating them
 * here starts them listening. An unknown code throws NotSupportedException, so every code in the
 * data needs a case.
 */
using System;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public static class TutorialEventFactory
  {
    public static ITutorialEvent CreateMissionEvent(TutorialEventModel tutorialEvent,
      MissionMessenger missionMessenger, IGameDataManager gameDataManager,
      CampaignService campaignService, WaveService waveService, IMissionDataManager missionDataManager,
      ITutorialEventsProgressService tutorialEventsProgressService)
    {
      // Codes are matched exactly, including case, because a C# string switch compares ordinally.
      switch (tutorialEvent.Code)
      {
        case "tutorial_event_redraw":
          return new RedrawTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_weather":
          return new WeatherTutorialEvent(tutorialEvent, missionMessenger, gameDataManager, campaignService);
        case "tutorial_event_first_vault":
          return new FirstVaultTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_vault_quest_completed":
          return new VaultQuestCompletedTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_first_wave":
          // FirstWaveTutorialEvent peeks at the first queued wave in its constructor, so the wave
          // service must already hold its waves when this runs.
          return new FirstWaveTutorialEvent(tutorialEvent, missionMessenger, waveService);
        case "tutorial_event_first_tile_blocked":
          return new FirstTileBlockedTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_orx_take_village":
          return new OrxTakeVillageTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_player_take_village_1":
          // The second village step has no case of its own: its model is looked up by code here
          // and handed to the first step, which raises it.
          return new PlayerTakeVillage1TutorialEvent(tutorialEvent,
            gameDataManager.TutorialEvents.GetItem("tutorial_event_player_take_village_2"),
            missionMessenger, tutorialEventsProgressService);
        case "tutorial_event_mission_starts_with_advisor":
          // Whether this event listens at all depends on the campaign deck at the moment it is
          // created.
          return new MissionStartsWithAdvisorTutorialEvent(tutorialEvent, campaignService, missionMessenger);
        case "tutorial_event_first_road":
          return new FirstRoadTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_first_camp":
          return new FirstCampTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_first_castle":
          return new FirstCastleTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_first_house":
          return new FirstHouseTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_first_lighthouse":
          return new FirstLighthouseTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_camp_upgrades":
          return new CampUpgradesTutorialEvent(tutorialEvent, missionMessenger, missionDataManager);
        case "tutorial_event_barracks":
          return new BarracksTutorialEvent(tutorialEvent, missionMessenger, missionDataManager,
            gameDataManager);
        case "tutorial_event_boreals_first_run":
          return new BorealsFirstRunTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_boreals_first_boreal_house":
          // This class is built for two codes, which differ only in the final bool argument.
          return new BorealsFirstBorealHouseTutorialEvent(tutorialEvent, missionMessenger,false);
        case "tutorial_event_boreals_shops_and_gold":
          return new BorealsShopsAndGoldTutorialEvent(tutorialEvent, missionMessenger, gameDataManager);
        case "tutorial_event_boreals_relics_and_circles":
          return new BorealsRelicsAndCirclesTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_boreals_fences_and_villages":
          return new BorealsFencesAndVillagesTutorialEvent(tutorialEvent, missionMessenger);
        case "tutorial_event_boreals_progression":
          return new BorealsFirstBorealHouseTutorialEvent(tutorialEvent, missionMessenger,true);
        default:
          // Reaching here means the data holds a code with no case above, and the exception stops
          // creation instead of returning null.
          throw new NotSupportedException(
            "TutorialEvent " + tutorialEvent.Code + " is nto supported by TutorialEventFactory!");
      }
    }
  }
}
