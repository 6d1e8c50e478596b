using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions.Cards;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Camp stacking, runes, the trade buildings and the world plugins that artifacts bring into a
    /// fresh mission of the shipped campaign.
    /// </summary>
    [Collection("GameScopes")]
    public class WorldPluginTests
    {
        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static void Play(HostSession session, string cardCode, Point? at = null)
        {
            var data = session.Mission.MissionDataManager;
            var index = Give(session, cardCode);
            while (session.Mission.GoldService.CurrentGold < data.MissionCards[data.HandCards[index]].PlayPrice.GoldPrice)
            {
                session.Tick(1);
            }

            session.Execute($"play {index}{(at == null ? "" : $" {at.Value.X} {at.Value.Y}")}");
        }

        private static Point Gate(HostSession session)
        {
            var data = session.Mission.MissionDataManager;
            var gate = new[] { new Point(0, -1), new Point(0, 1), new Point(1, 0), new Point(-1, 0) }
                .First(x => new Point(2 * x.X, 2 * x.Y).GetBorders().All(b => !data.Borders.ContainsKey(b)));
            Play(session, "tile_castle_gate", gate);
            return gate;
        }

        [Fact]
        public void ACampCardPlayedOnACampOfItsKindAddsItsWarriorsThere()
        {
            var session = GameFixture.StartMission();
            var gate = Gate(session);
            Play(session, "card_camp_swordsmen", gate);
            var camp = Assert.Single(session.Mission.MissionDataManager.Camps.Values.OfType<Camp>());
            var units = camp.Units.Count;

            Play(session, "card_camp_swordsmen", gate);

            Assert.Same(camp, Assert.Single(session.Mission.MissionDataManager.Camps.Values));
            Assert.Equal(units + 1, camp.Units.Count);
        }

        [Fact]
        public void ARuneCardPlayedOnTheCastleGivesItTheRunesPerk()
        {
            var session = GameFixture.StartMission();
            var mission = session.Mission;
            var data = mission.MissionDataManager;
            var card = data.MissionCards[data.HandCards[Give(session, "card_rune_castle_health")]];
            var rune = session.GameDataManager.Runes[card.CardData.RuneCode];
            var castle = Assert.IsAssignableFrom<IEntityWithRunes>(Assert.Single(CardPlayHelper.GetTargetItemForRune(rune, data, mission.CastleService)));

            // The card screen adds the rune to the entity it is dropped on and plays the card.
            castle.AddRune(rune.Code);
            mission.TransactionService.Process(new PlayCardTransaction(card, null, castle));

            Assert.Contains(castle.Perks, x => x.Code == rune.PerkCode);
            Assert.Contains(castle.RunePerks, x => x.Code == rune.PerkCode);
            Assert.DoesNotContain(card.Id, data.HandCards);
        }

        /// <summary>
        /// Builds the trade building of the card by the castle gate, gives the card to trade and
        /// trades it there through the host; returns the traded card.
        /// </summary>
        private static MissionCard Trade(HostSession session, string buildingCard, string cardToTrade)
        {
            Play(session, buildingCard, Gate(session));
            var data = session.Mission.MissionDataManager;
            var index = Give(session, cardToTrade);
            var card = data.MissionCards[data.HandCards[index]];
            session.Execute($"trade {index}");
            Assert.DoesNotContain(card.Id, data.HandCards);
            return card;
        }

        [Fact]
        public void AnExchangeTradesACardForACardOfTheSamePriceInTheDeck()
        {
            var session = GameFixture.StartMission();
            var data = session.Mission.MissionDataManager;
            var deck = data.DeckCards.ToList();

            var card = Trade(session, "card_exchange", "tile_castle_wall");

            var added = Assert.Single(data.DeckCards.Except(deck));
            Assert.Equal(card.PlayPrice.GoldPrice, data.MissionCards[added].CardData.Price);
        }

        [Fact]
        public void ABankHoldsATradedCardAndRaisesTheGoldCapacityByItsPrice()
        {
            var session = GameFixture.StartMission();
            var gold = session.Mission.GoldService;
            var capacity = gold.CurrentMaxGold;

            var card = Trade(session, "card_bank", "tile_castle_wall");

            Assert.Equal(capacity + 2 * card.Price.Value, gold.CurrentMaxGold);
            Assert.DoesNotContain(card.Id, session.Mission.MissionDataManager.DiscardedCards);
        }

        [Fact]
        public void ARuneShrineTurnsATradedCardIntoARuneCardInTheDeck()
        {
            var session = GameFixture.StartMission();
            var data = session.Mission.MissionDataManager;
            var deck = data.DeckCards.ToList();

            Trade(session, "card_rune_shrine", "tile_castle_wall");

            var added = Assert.Single(data.DeckCards.Except(deck));
            Assert.Equal("card_rune_plain", data.MissionCards[added].CardData.Code);
        }
    }
}
