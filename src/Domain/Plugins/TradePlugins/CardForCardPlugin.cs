using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Plugins.TradePlugins
{
    /// <summary>
    /// Trades a card for a random card of the same gold price, with no counter and no limit on
    /// uses.
    /// </summary>
    public class CardForCardPlugin : BaseEntity, ITradePlugin
    {
        private readonly IPlayerDeckService _playerDeckService;
        private readonly IBuilding _building;

        /// <summary>
        /// Handlers are ignored because this plugin never shows a counter.
        /// </summary>
        public event System.EventHandler<EventArguments.CounterArgs> OnCounterChanged
        {
            add { }
            remove { }
        }

        public int CounterMaxValue => 0;

        public bool HasCounter => false;

        public bool IsSkipExhaust => false;

        public CardForCardPlugin(IBuilding entity, IPlayerDeckService playerDeckService)
        {
            _building = entity;
            _playerDeckService = playerDeckService;
        }

        /// <summary>
        /// Only a card whose gold price some card without an X price shares may be traded.
        /// </summary>
        public bool CanTrade(MissionCard missionCard)
        {
            return CardsOfTheSamePrice(missionCard).Any();
        }

        public void Trade(MissionCard missionCard)
        {
            // CanTrade lets through only a price that some card has.
            var card = CardsOfTheSamePrice(missionCard).OrderByRandom(RandomHelper.TrueRnd)
                                                       .First();

            // The new card goes into the draw deck at the building's location; the traded card is
            // not removed here.
            _playerDeckService.AddCardToDrawDeck(card.Code, false, _building.Location);
        }

        /// <summary>
        /// Cards with an X price are excluded and only an exact gold price match counts.
        /// </summary>
        private static IEnumerable<CardModel> CardsOfTheSamePrice(MissionCard missionCard) =>
            GameDataManager.Instance.Cards.Values.Where(x => !x.HasXPrice && x.Price == missionCard.PlayPrice.GoldPrice);
    }
}
