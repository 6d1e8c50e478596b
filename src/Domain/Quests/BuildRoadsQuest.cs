/*
 * Counts roads added in the mission toward a count quest. The constructor registers the quest in
 * the observer's BuildRoadsQuests list, OnMissionRoadAdded adds one through the base
 * IncrementCount, and Disposed takes the quest out of that list again.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Quests
{
    public class BuildRoadsQuest : BaseCountQuest
    {
        private readonly IQuestObserver _questObserver;

        public BuildRoadsQuest(
            QuestModel questModel,
            int questsCompleted,
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager,
            CampaignService campaignService,
            IGameDataManager gameDataManager,
            IQuestLine questLine,
            IQuestObserver questObserver,
            string rewardCode = null) 
            : base(questModel,
                   questsCompleted,
                   playerDeckService,
                   missionDataManager,
                   campaignService,
                   gameDataManager,
                   questLine,
                   rewardCode)
        {
            _questObserver = questObserver;
            // Registered as it is built, so every instance stays reachable through the observer
            // until Disposed runs.
            questObserver.BuildRoadsQuests.Add(this);
        }

        public void OnMissionRoadAdded()
        {
            IncrementCount();
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Runs after the base teardown; without it the list would keep a reference to the
            // disposed quest.
            _questObserver.BuildRoadsQuests.Remove(this);
        }
    }
}
