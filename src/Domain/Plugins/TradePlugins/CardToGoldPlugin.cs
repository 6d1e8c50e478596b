/*
 * Turns traded mission cards into gold. Each trade creates a gold generator at the building's
 * location, sized from the card's gold price times a configured multiplier. A new trade is
 * accepted only once the previous generator has less than one gold left. The absorbed-card counter
 * rises with each trade and is reported through OnCounterChanged. It drops back to zero when a
 * generator signals that its gold is over.
 */
using System;
using System.Globalization;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Plugins.TradePlugins
{
    public class CardToGoldPlugin : BaseEntity, ITradePlugin
    {
        public event EventHandler<Domain.EventArguments.CounterArgs> OnCounterChanged;

        /// <summary>
        /// Holds the generator from the latest trade; CanTrade reads it to block overlapping
        /// trades, and Trade replaces it each time.
        /// </summary>
        private GoldGenerator _currentTradeGoldGenerator;

        private readonly GoldService _goldService;

        private readonly IBuilding _building;

        private readonly float _goldMultiplier;
        
        private readonly int _maxTradeProgress;
        private int _currentTradeCardCountAbsorbed;

        public int CounterMaxValue => _maxTradeProgress;

        public bool HasCounter => true;

        public bool IsSkipExhaust => false;


        public CardToGoldPlugin(GameData.Models.PluginModel pluginModel, IBuilding entity, GoldService goldService)
                : base()
        {
            _building = entity;
            _goldService = goldService;

            _maxTradeProgress = int.Parse(pluginModel.Settings["MaxTradeCapacity"]);

            // Parsed with the invariant culture, so a decimal point in the setting reads the same
            // whatever the machine's locale.
            _goldMultiplier = float.Parse(pluginModel.Settings["GoldMultiplier"], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts only cards with a positive gold price, and only while no generator exists yet or
        /// the current one has under one gold left.
        /// </summary>
        public bool CanTrade(MissionCard missionCard)
        {
            var playPrice = missionCard.PlayPrice;
            return playPrice.GoldPrice > 0 &&
                (_currentTradeGoldGenerator == null || _currentTradeGoldGenerator.GetGoldLeft() < 1);
        }

        public void Trade(MissionCard missionCard)
        {
            _currentTradeCardCountAbsorbed += 1;

            var playPrice = missionCard.PlayPrice;

            // Rounded up, so a price of 3 with a multiplier of 1.5 gives 4.5 and yields 5 gold.
            int intGoldToGenerate = (int) Math.Ceiling(playPrice.GoldPrice * _goldMultiplier);
            _currentTradeGoldGenerator = _goldService.CreateGoldGenerator(intGoldToGenerate, _building.Location);
            // The handler is attached to each new generator, so the counter resets when this
            // trade's gold runs out.
            _currentTradeGoldGenerator.OnGoldIsOver += _currentTradeGoldGenerator_OnGoldIsOver;

            OnCounterChanged?.Invoke(this, new Domain.EventArguments.CounterArgs(_currentTradeCardCountAbsorbed, _maxTradeProgress));
        }

        /// <summary>
        /// Resets the counter and notifies listeners only when the count is above zero, so a signal
        /// arriving at zero raises no extra event.
        /// </summary>
        private void _currentTradeGoldGenerator_OnGoldIsOver(object sender, EventArgs e)
        {
            if (_currentTradeCardCountAbsorbed > 0)
            {
                _currentTradeCardCountAbsorbed = 0;
                OnCounterChanged?.Invoke(this, new Domain.EventArguments.CounterArgs(_currentTradeCardCountAbsorbed, _maxTradeProgress));
            }
        }
    }
}
