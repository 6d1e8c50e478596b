/*
 * Counts cards played in the mission toward a count quest. It registers in the observer's
 * PlayCardsQuests list on construction, adds one through IncrementCount on each
 * OnMissionCardPlayed, and leaves the list in Disposed.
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
    public class PlayCardsQuest : BaseCountQuest
    {
        private readonly IQuestObserver _questObserver;

        /// <summary>
        /// Here rewardCode is the third parameter and is required, whereas BuildRoadsQuest and
        /// MakeRedrawsQuest take it last with a default of null.
        /// </summary>
        public PlayCardsQuest(
            QuestModel questModel, 
            int questsCompleted,
            string rewardCode,
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager,
            CampaignService campaignService,
            IGameDataManager gameDataManager,
            IQuestObserver questObserver,
            IQuestLine questLine)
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
            questObserver.PlayCardsQuests.Add(this);
        }

        public void OnMissionCardPlayed()
        {
            IncrementCount();
        }

        protected override void Disposed()
        {
            base.Disposed();

            _questObserver.PlayCardsQuests.Remove(this);
        }
    }
}
