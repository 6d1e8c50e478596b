/*
 * Counts redraws in the mission toward a count quest. The quest adds itself to the observer's
 * MakeRedrawsQuests list when built, OnMissionRedraw adds one through the base IncrementCount, and
 * Disposed removes it from the list after the base teardown.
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
    public class MakeRedrawsQuest : BaseCountQuest
    {
        private readonly IQuestObserver _questObserver;

        /// <summary>
        /// Takes questObserver before questLine, the reverse of BuildRoadsQuest, so callers passing
        /// arguments by position must keep this order.
        /// </summary>
        public MakeRedrawsQuest(
            QuestModel questModel, 
            int questsCompleted,
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager,
            CampaignService campaignService, 
            IGameDataManager gameDataManager,
            IQuestObserver questObserver,
            IQuestLine questLine,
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
            questObserver.MakeRedrawsQuests.Add(this);
        }

        public void OnMissionRedraw()
        {
            IncrementCount();
        }

        protected override void Disposed()
        {
            base.Disposed();

            _questObserver.MakeRedrawsQuests.Remove(this);
        }
    }
}
