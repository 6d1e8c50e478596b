/*
 * Holds a quest's state and, once its requirements are met, decides between completed and
 * reward-ready. Finishing can build a Reward from the stored code with the injected services. The
 * quest becomes Completed when there is no reward or after that reward is received, and
 * OnStateChanged is raised on each transition.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Quests
{
	public abstract class BaseQuest : BaseEntity
	{
		private readonly IPlayerDeckService _playerDeckService;
		private readonly IMissionDataManager _missionDataManager;
		private readonly CampaignService _campaignService;
		private readonly string _rewardModelCode;
		private readonly IGameDataManager _gameDataManager;
		
		public IQuestLine QuestLine { get; }
		protected QuestModel QuestModel { get; }
		public QuestState State { get; private set; }
		public Reward Reward { get; private set; }

		public event StateChangedEventHandler OnStateChanged;

		protected BaseQuest(
			QuestModel questModel,
			IPlayerDeckService playerDeckService,
			IMissionDataManager missionDataManager,
			CampaignService campaignService,
			IGameDataManager gameDataManager,
			IQuestLine questLine,
			string rewardCode = null)
		{
			QuestModel = questModel;
			_playerDeckService = playerDeckService;
			_missionDataManager = missionDataManager;
			_campaignService = campaignService;
			_gameDataManager = gameDataManager;
			QuestLine = questLine;
			_rewardModelCode = rewardCode;
		}

		protected void OnRequirementsFinished()
		{
			// A null or empty reward code means there is no reward, so the quest completes
			// straight away.
			if (!string.IsNullOrEmpty(_rewardModelCode))
			{
				Reward = new Reward(
					_rewardModelCode,
					_playerDeckService,
					_missionDataManager,
					_campaignService,
					_gameDataManager,
					null);

				// Receiving the reward later re-runs the state check, which moves RewardReady to
				// Completed.
				Reward.OnReceived += (sender, e) => TryUpdateActiveState();
			}

			TryUpdateActiveState();
		}

		private void TryUpdateActiveState()
		{
			var hasReward = Reward != null;
			var newState = !hasReward
							|| Reward.IsReceived
				? QuestState.Completed
				: QuestState.RewardReady;

			// Only real changes are announced; the handler gets whether a reward exists, plus the
			// new state.
			if (newState != State)
			{
				State = newState;
				OnStateChanged?.Invoke(hasReward, State);
			}
		}
	}
}
