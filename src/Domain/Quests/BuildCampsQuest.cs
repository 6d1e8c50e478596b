/*
 * Counts camps for a quest. The quest adds itself to the observer's BuildCampsQuests list when
 * created and leaves that list when disposed. In between, it gets one count per stacked camp and
 * one per camp added to the mission.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Quests
{
	public class BuildCampsQuest : BaseCountQuest
	{
		private readonly IQuestObserver _questObserver;
		
		public BuildCampsQuest(
			QuestModel questModel,
			int questsCompleted,
			IPlayerDeckService playerDeckService,
			IMissionDataManager missionDataManager,
			CampaignService campaignService,
			IGameDataManager gameDataManager,
			IQuestLine questLine,
			IQuestObserver questObserver,
			string rewardCode = null)
			
			: base(
				questModel,
				questsCompleted,
				playerDeckService,
				missionDataManager,
				campaignService,
				gameDataManager,
				questLine,
				rewardCode)
		{
			_questObserver = questObserver;
			// Registering in the constructor lets the observer call the handlers as soon as the
			// quest exists.
			questObserver.BuildCampsQuests.Add(this);
		}

		public void OnCampStacked()
		{
			IncrementCount();
		}
		
		public void OnMissionCampAdded()
		{
			IncrementCount();
		}

		protected override void Disposed()
		{
			base.Disposed();
			
			_questObserver.BuildCampsQuests.Remove(this);
		}
	}
}
