/*
 * Takes a mission card that has spent some of its uses and removes it from the deck for a
 * cooldown. When the cooldown ends, it restores the card's use count, raises its mission price and
 * returns it. Trade steals the card and starts a countdown derived from its price. OnUpdate ticks
 * that countdown down by game-speed-scaled time and hands the card back once it has gone below
 * zero. The pending card lives in the single field _cardToRestore, and the counter rises on steal
 * and falls on return, with each change raised through OnCounterChanged.
 */
using System;
using System.Globalization;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.TradePlugins
{
	public class RestoreUseCountPlugin : BaseEntity, ITradePlugin, IPluginWithUpdate
	{
		public event EventHandler<CounterArgs> OnCounterChanged;

		/// <summary>
		/// Fallback cooldown in seconds, used when the card has no price.
		/// </summary>
		private const float MinSecondsToRestore = 1.0f;

		private readonly IPlayerDeckService _playerDeckService;
		private readonly MissionMessenger _missionMessenger;
		private readonly IBuilding _building;

		private readonly int _maxTradeProgress;

		private readonly int _cardPriceIncrement;
		private int _currentTradeCardCountAbsorbed;

		private readonly float _secondsPerCardGoldCost;
		private MissionCard _cardToRestore;
		/// <summary>
		/// Seconds left before the held card is returned, measured in game-speed-scaled time.
		/// </summary>
		private float _cardReturnCooldown;

		public int CounterMaxValue => _maxTradeProgress;

		public bool HasCounter => true;

		public bool IsSkipExhaust => true;

		public RestoreUseCountPlugin(
			PluginModel pluginModel,
			IBuilding entity,
			IPlayerDeckService playerDeckService,
			MissionMessenger missionMessenger)
		{
			_building = entity;
			_playerDeckService = playerDeckService;
			_missionMessenger = missionMessenger;
			_maxTradeProgress = int.Parse(pluginModel.Settings["MaxTradeCapacity"]);
			_cardPriceIncrement = int.Parse(pluginModel.Settings["CardPriceIncrement"]);
			_secondsPerCardGoldCost = float.Parse(pluginModel.Settings["SecondsPerCardGoldCost"],
				CultureInfo.InvariantCulture);
			_currentTradeCardCountAbsorbed = 0;
		}

		public void OnUpdate(float gameSpeed, float deltaTime)
		{
			if (_cardToRestore != null)
			{
				// The check runs before the decrement, so the card returns on the update after the
				// countdown drops below zero; a cooldown of exactly zero still waits one more
				// tick.
				if (_cardReturnCooldown < 0.0f)
				{
					RestoreAndReturnCard(_cardToRestore);
					return;
				}

				// Scaling by gameSpeed makes the wait follow game time: at speed 2, a 6 second
				// cooldown passes in 3 real seconds.
				_cardReturnCooldown -= deltaTime * gameSpeed;
			}
		}

		public bool CanTrade(MissionCard missionCard)
		{
			// Requires a card with a use limit that has already spent some uses, plus free
			// capacity in the counter.
			return missionCard.UseCount != null &&
			       missionCard.UseCountLeft < missionCard.UseCount &&
			       _currentTradeCardCountAbsorbed < _maxTradeProgress;
		}

		public void Trade(MissionCard missionCard)
		{
			if (_currentTradeCardCountAbsorbed < _maxTradeProgress)
			{
				StealCardToRestore(missionCard);
			}
		}

		private void StealCardToRestore(MissionCard missionCard)
		{
			_currentTradeCardCountAbsorbed += 1;
			_cardToRestore = missionCard;

			_playerDeckService.StealCard(missionCard.Id);

			StartReturnCooldown(missionCard);

			// The cooldown is started before this message, so the counter it announces carries the
			// full wait for this card.
			_missionMessenger.Invoke(new BuildingCooldownCounterCreatedEventArgs(_building.Id, _building.Location, _cardReturnCooldown, "cooldown_counter_icons/card_reload"));

			OnCounterChanged?.Invoke(this, new CounterArgs(_currentTradeCardCountAbsorbed, _maxTradeProgress));
		}

		private void StartReturnCooldown(MissionCard missionCard)
		{
			// Price is nullable here: a price of 4 with 1.5 seconds per gold gives 6 seconds,
			// while a null price falls back to one second.
			_cardReturnCooldown = (missionCard.Price * _secondsPerCardGoldCost) ?? MinSecondsToRestore;
		}

		private void RestoreAndReturnCard(MissionCard missionCard)
		{
			// Uses are restored and the price increment applied before the card goes back to the
			// deck; then the slot is cleared and the counter lowered.
			missionCard.RestoreUseCount();
			missionCard.AddMissionPriceModifier(_cardPriceIncrement);
			_playerDeckService.ReturnStolenCard(missionCard.Id, _building.Location);
			_cardToRestore = null;
			_currentTradeCardCountAbsorbed -= 1;

			OnCounterChanged?.Invoke(this, new CounterArgs(_currentTradeCardCountAbsorbed, _maxTradeProgress));
		}
	}
}
