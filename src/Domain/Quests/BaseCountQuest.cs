/*
 * Tracks numeric progress toward a quest goal: subclasses call IncrementCount once per tracked
 * event, and reaching the target runs the base quest's finishing step.
 */
using System;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Quests
{
	public abstract class BaseCountQuest : BaseQuest, IQuest
	{
		public event EventHandler OnCountUpdated;
		public int CurrentCount { get; private set; }
		public int RequiredCount { get; }

		protected BaseCountQuest(
			QuestModel questModel,
			int questsCompleted,
			IPlayerDeckService playerDeckService,
			IMissionDataManager missionDataManager,
			CampaignService campaignService,
			IGameDataManager gameDataManager,
			IQuestLine questLine,
			string rewardCode = null)
			
			: base(
				questModel,
				playerDeckService,
				missionDataManager,
				campaignService,
				gameDataManager,
				questLine,
				rewardCode)
		{
			// The number of quests already completed picks which DifficultySteps entry becomes the
			// target.
			RequiredCount = QuestModel.DifficultySteps[questsCompleted];
		}
		
		protected void IncrementCount()
		{
			CurrentCount++;
			// Finishing runs once, on the increment that reaches the target. OnCountUpdated fires
			// afterward, so listeners already see the finished state.
			if (CurrentCount == RequiredCount)
			{
				OnRequirementsFinished();
			}
			
			OnCountUpdated?.Invoke(this, EventArgs.Empty);
		}
	}
}
