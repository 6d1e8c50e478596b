/*
 * Counts defeated waves toward a quest target. The quest enters the observer's DefeatWavesQuests
 * list when constructed and is removed from it after base disposal. Each OnWaveDefeated call adds
 * one to the count.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Quests
{
	public class DefeatWavesQuest : BaseCountQuest
	{
		private readonly IQuestObserver _questObserver;

		public DefeatWavesQuest(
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
			// Adding itself here makes the observer the source of wave-defeat calls for this
			// quest.
			_questObserver.DefeatWavesQuests.Add(this);
		}

		public void OnWaveDefeated()
		{
			IncrementCount();
		}
		
		protected override void Disposed()
		{
			base.Disposed();

			_questObserver.DefeatWavesQuests.Remove(this);
		}
	}
}
