/*
 * Builds the mission's active tutorial events at Start and retires each one when it is raised.
 * Start walks every tutorial event model and keeps those for the mission scene. It drops ones
 * whose faction code is set and differs from the campaign's, and ones already passed. Each
 * survivor is created through the factory and held in a set. Only then does Start subscribe to
 * TutorialEventRaised. Consume removes the raised event, records its code as passed in the
 * progress service and disposes it.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.TutorialEvents;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public class MissionTutorialService : BaseEntity, IMissionTutorialService,
        IMissionEventConsumer<TutorialEventRaisedEventArgs>
    {
        readonly IGameDataManager _gameDataManager;
        /// <summary>
        /// Membership and Remove go through EntityEqualityComparer rather than default reference
        /// equality.
        /// </summary>
        readonly HashSet<ITutorialEvent> _events =
            new(new EntityEqualityComparer<ITutorialEvent>());

        readonly CampaignService _campaignService;
        readonly IMissionDataManager _missionDataManager;
        readonly ITutorialEventsProgressService _tutorialEventsProgressService;
        readonly WaveService _waveService;
        readonly MissionMessenger _missionMessenger;

        public MissionTutorialService(MissionMessenger missionMessenger, IGameDataManager gameDataManager, ITutorialEventsProgressService tutorialEventsProgressService, CampaignService campaignService, WaveService waveService, IMissionDataManager missionDataManager)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _campaignService = campaignService;
            _waveService = waveService;
            _missionDataManager = missionDataManager;
            _tutorialEventsProgressService = tutorialEventsProgressService;
        }

        public void Start()
        {
            foreach (TutorialEventModel tutorialEventModel in _gameDataManager.TutorialEvents.Values)
            {
                if (tutorialEventModel.Scene == TutorialEventScene.Mission)
                {
                    // An empty or null faction code means the event applies to every faction.
                    if (!string.IsNullOrEmpty(tutorialEventModel.FactionCode))
                    {
                        if (tutorialEventModel.FactionCode != _campaignService.Campaign.FractionCode)
                        {
                            continue;
                        }
                    }

                    if (!_tutorialEventsProgressService.IsPassed(tutorialEventModel.Code))
                    {
                        // This code is skipped even when it has not been passed, so Start never
                        // creates an event for it.
                        if (tutorialEventModel.Code == "tutorial_event_player_take_village_2") continue;
                        var tutorialEvent = TutorialEventFactory.CreateMissionEvent(
                            tutorialEventModel,
                            _missionMessenger, 
                            _gameDataManager,
                            _campaignService,
                            _waveService,
                            _missionDataManager,
                            _tutorialEventsProgressService);
                        _events.Add(tutorialEvent);
                    }
                }
            }

            // Registration comes after the set is filled, so any raised event Consume sees can
            // already be in the set.
            _missionMessenger.Register(MissionEvent.TutorialEventRaised, this);
        }

        public void Consume(TutorialEventRaisedEventArgs eventArgs)
        {
            // Remove returns false for events not in the set, including ones already consumed.
            // Pass and Dispose therefore run at most once per event.
            bool removed = _events.Remove(eventArgs.TutorialEvent);
            if (removed)
            {
                _tutorialEventsProgressService.Pass(eventArgs.TutorialEvent.TutorialEventModel.Code);
                eventArgs.TutorialEvent.Dispose();
            }
        }
    }
}
