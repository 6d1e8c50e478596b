/*
 * Takes one traded card out of the deck and, while it is held, adds a world perk that raises
 * BankCapacity by the card's price times the Multiplier setting, rounded up. Trade steals the
 * card, adds the perk and subscribes to the messenger's OnDayStarted. The handler returns the card
 * to the building's location, removes the perk and unsubscribes, so the effect lasts until the
 * next day starts. After each change, the counter event reports cards held against the maximum,
 * and callers are expected to check CanTrade before calling Trade.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Globalization;

namespace Orx.Core.Domain.Plugins.TradePlugins
{
    public class CardForGoldCapacityPlugin :  BaseEntity, ITradePlugin
    {
        /// <summary>
        /// With a capacity of one, CanTrade stays false from a Trade until the next day start
        /// returns the card.
        /// </summary>
        private const int MaxTradeCapacity = 1;

        private readonly IBuilding _building;
        private readonly IPlayerDeckService _playerDeckService;
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly IGameDataManager _gameDataManager;

        private readonly int _maxTradeProgress;
        private int _currentTradeCardCountAbsorbed;

        private readonly float _multiplierPerGoldCost;

        private MissionCard _retainedCard;
        private Perk _activeWorldPerk;

        public int CounterMaxValue => _maxTradeProgress;

        public bool HasCounter => true;

        public bool IsSkipExhaust => true;

        public event EventHandler<EventArguments.CounterArgs> OnCounterChanged;

        public CardForGoldCapacityPlugin(
            PluginModel pluginModel,
            IBuilding building, 
            IGameDataManager gameDataManager,
            MissionMessenger missionMessenger, 
            IMissionDataManager missionDataManager,
            IPlayerDeckService playerDeckService)
        {
            _building = building;
            _playerDeckService = playerDeckService;
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _gameDataManager = gameDataManager;

            _maxTradeProgress = MaxTradeCapacity;
            _currentTradeCardCountAbsorbed = 0;

            // Read once with the invariant culture, so the setting must use a dot as its decimal
            // separator; a value that cannot be parsed throws from the constructor.
            _multiplierPerGoldCost = float.Parse(pluginModel.Settings["Multiplier"],
                                                 CultureInfo.InvariantCulture);
        }

        private void OnDayStarted(object sender, EventArgs e)
        {
            // Acts only while a card is held; because it then unsubscribes, the handler runs once
            // per Trade.
            if (_retainedCard != null)
            {
                ReturnRetainedCard();
                RemoveWorldPerk();
                _missionMessenger.OnDayStarted -= OnDayStarted;
                OnCounterChanged?.Invoke(this, new EventArguments.CounterArgs(_currentTradeCardCountAbsorbed, _maxTradeProgress));
            }
        }

        public bool CanTrade(MissionCard missionCard)
        {
            return _retainedCard == null && _currentTradeCardCountAbsorbed < _maxTradeProgress;
        }

        public void Trade(MissionCard missionCard)
        {
            RetainCard(missionCard);
            AddWorldPerk(missionCard);
            _missionMessenger.OnDayStarted += OnDayStarted;
            OnCounterChanged?.Invoke(this, new EventArguments.CounterArgs(_currentTradeCardCountAbsorbed, _maxTradeProgress));
        }

        private void RetainCard(MissionCard missionCard)
        {
            _retainedCard = missionCard;
            _playerDeckService.StealCard(missionCard.Id);
            _currentTradeCardCountAbsorbed++;            
        }

        private void ReturnRetainedCard()
        {
            _playerDeckService.ReturnStolenCard(_retainedCard.Id, _building.Location, false);
            _retainedCard = null;
            _currentTradeCardCountAbsorbed--;
        }

        private void AddWorldPerk(MissionCard missionCard)
        {
            var perkTemplate = _gameDataManager.PerkTemplates.GetItem("AddGoldCapacity");
            var cardGoldPrice = missionCard.Price.GetValueOrDefault();
            // Example: a price of 5 with Multiplier 1.5 gives 7.5, rounded up to 8; a card with no
            // price counts as 0 and adds 0.
            var valueToAdd = (int) Math.Ceiling(cardGoldPrice * _multiplierPerGoldCost);

            _activeWorldPerk = new Perk(perkTemplate,
                                        AttributeEnum.BankCapacity,
                                        valueToAdd,
                                        null);

            _missionDataManager.World.AddPerk(_activeWorldPerk);
        }

        private void RemoveWorldPerk()
        {
            _missionDataManager.World.RemovePerk(_activeWorldPerk);
            _activeWorldPerk = null;
        }
    }
}
