/*
 * Collects traded mission cards and adds rune cards to the player's draw deck each time the
 * absorbed count reaches the configured capacity. The runes are drawn from a configured reward,
 * which the constructor resolves once from the RewardCode setting. Every trade is accepted. After
 * each trade, the current count is raised through OnCounterChanged; when a payout has just
 * happened, that count is already back at zero.
 */
using System;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Plugins.TradePlugins
{
	public class CardToRandomRunesPlugin : BaseEntity, ITradePlugin
	{
		#region Events and Properties

		public event EventHandler<CounterArgs> OnCounterChanged;

		public int CounterMaxValue => _maxTradeProgress;

		public bool HasCounter => true;

		public bool IsSkipExhaust => false;
		
		#endregion


		private const int NumberOfCardsPerTrade = 1;

		
		private readonly IBuilding _building;
		private readonly IPlayerDeckService _playerDeckService;
		private readonly CampaignService _campaignService;
		private readonly IGameDataManager _gameDataManager;
		private readonly IMissionDataManager _missionDataManager;
		
		private readonly int _maxTradeProgress;
		private int _currentTradeCardCountAbsorbed;

		private readonly RewardModel _rewardModel;
		
		public CardToRandomRunesPlugin(
			PluginModel pluginModel,
			IBuilding entity,
			IPlayerDeckService playerDeckService,
			CampaignService campaignService,
			IGameDataManager gameDataManager,
			IMissionDataManager missionDataManager
			)
		{
			_building = entity;
			_playerDeckService = playerDeckService;
			_campaignService = campaignService;
			_gameDataManager = gameDataManager;
			_missionDataManager = missionDataManager;

			_maxTradeProgress = int.Parse(pluginModel.Settings["MaxTradeCapacity"]);
			_currentTradeCardCountAbsorbed = 0;

			// Resolved once here and reused for every payout.
			var rewardCode = pluginModel.Settings["RewardCode"];
			_rewardModel = gameDataManager.Rewards.GetItem(rewardCode);
		}

		
		/// <summary>
		/// Every card is accepted; the capacity only decides when a payout happens.
		/// </summary>
		public bool CanTrade(MissionCard missionCard)
		{
			return true;
		}

		public void Trade(MissionCard missionCard)
		{
			_currentTradeCardCountAbsorbed += 1;
			
			// With a capacity of 3, the first two trades report 1 and 2, and the third adds runes
			// and reports 0.
			if (_currentTradeCardCountAbsorbed == _maxTradeProgress)
			{
				AddRuneCardToDeck();
				_currentTradeCardCountAbsorbed = 0;
			}

			OnCounterChanged?.Invoke(this, new CounterArgs(_currentTradeCardCountAbsorbed, _maxTradeProgress));
		}

		/// <summary>
		/// Asks RewardHelper for candidate cards from the stored reward, then adds each returned
		/// card code to the draw deck at the building's location.
		/// </summary>
		private void AddRuneCardToDeck()
		{
			var runesToSelectOnRandom = RewardHelper.GetCardsToSelect(
				_rewardModel,
				_missionDataManager,
				_campaignService,
				_gameDataManager,
				null,
				1,
				true,
				false);

			var runeCodes = runesToSelectOnRandom
				.Select(sc => sc.CardCode);

			foreach (var runeCode in runeCodes)
			{
				_playerDeckService.AddCardToDrawDeck(runeCode, false, _building.Location);	
			}
		}
	}
}
