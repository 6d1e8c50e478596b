/*
 * Counts castles added to the mission toward a quest target. The quest adds itself to the
 * observer's BuildCastlesQuests list when built, which is where OnMissionCastleAdded calls come
 * from. It removes itself in Disposed, after base disposal.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Quests
{
	public class BuildCastlesQuest : BaseCountQuest
	{
		private readonly IQuestObserver _questObserver;
		
		public BuildCastlesQuest(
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
			questObserver.BuildCastlesQuests.Add(this);
		}

		public void OnMissionCastleAdded()
		{
			// Each castle added counts as one step toward the target picked from DifficultySteps.
			IncrementCount();
		}

		protected override void Disposed()
		{
			base.Disposed();
			
			_questObserver.BuildCastlesQuests.Remove(this);
		}
	}
}
