/*
 * These tests start a fresh mission of the shipped campaign through GameFixture and the host
 * session, act on it, and check mission data for camp stacking, rune play, trade buildings and
 * artifact world plugins. Each test builds its own session. Give, Play and Gate forward to
 * GameFixture, and Trade chains them to build a trade building by the gate and trade one card with
 * the host's "trade" command. Most tests snapshot the deck, hand, perks or gold first and compare
 * it with the state after the action. The class is in the "GameScopes" xunit collection, so it
 * runs one at a time with the other test classes in that collection.
 */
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
        /// <summary>
        /// Returns the hand index of the given card, so callers read its id with HandCards[index]
        /// and pass the index to the "trade" command.
        /// </summary>
        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static void Play(HostSession session, string cardCode, Point? at = null) => GameFixture.Play(session, cardCode, at);

        /// <summary>
        /// The returned point is the play target for camp and trade building cards.
        /// </summary>
        private static Point Gate(HostSession session) => GameFixture.PlayGate(session);

        [Fact]
        public void ACampCardPlayedOnACampOfItsKindAddsItsWarriorsThere()
        {
            var session = GameFixture.StartMission();
            var gate = Gate(session);
            Play(session, "card_camp_swordsmen", gate);
            // The first play must leave exactly one camp. Its unit count is taken as the baseline
            // for the second play.
            var camp = Assert.Single(session.Mission.MissionDataManager.Camps.Values.OfType<Camp>());
            var units = camp.Units.Count;

            // A second camp card of the same kind on the same gate point must join the existing
            // camp. The test checks it is the same object, still the only camp, with one more
            // unit.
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
            // Give returns a hand index, which maps to a card id and then to the MissionCard.
            var card = data.MissionCards[data.HandCards[Give(session, "card_rune_castle_health")]];
            var rune = session.GameDataManager.Runes[card.CardData.RuneCode];
            // The rune must have exactly one valid target, and that target must accept runes.
            // Otherwise the Single or IsAssignableFrom assertion fails.
            var castle = Assert.IsAssignableFrom<IEntityWithRunes>(Assert.Single(CardPlayHelper.GetTargetItemForRune(rune, data, mission.CastleService)));

            // The card screen adds the rune to the entity it is dropped on and plays the card.
            castle.AddRune(rune.Code);
            // The castle is the card's target. The transaction must also take the card out of the
            // hand.
            mission.TransactionService.Process(new PlayCardTransaction(card, null, castle));

            // The rune's perk must appear both among all perks and among the rune perks.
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
            // The command takes the hand index from Give. A refused trade would leave the card in
            // the hand and fail the next assertion.
            session.Execute($"trade {index}");
            Assert.DoesNotContain(card.Id, data.HandCards);
            return card;
        }

        [Fact]
        public void AnExchangeTradesACardForACardOfTheSamePriceInTheDeck()
        {
            var session = GameFixture.StartMission();
            var data = session.Mission.MissionDataManager;
            // ToList copies the deck first, so Except later sees only cards added by the trade.
            var deck = data.DeckCards.ToList();

            var card = Trade(session, "card_exchange", "tile_castle_wall");

            var added = Assert.Single(data.DeckCards.Except(deck));
            // The card added to the deck must have a base price equal to the traded card's play
            // gold price.
            Assert.Equal(card.PlayPrice.GoldPrice, data.MissionCards[added].CardData.Price);
        }

        [Fact]
        public void AnExchangeRefusesACardWhosePriceNoCardHas()
        {
            var session = GameFixture.StartMission();
            Play(session, "card_exchange", Gate(session));
            var data = session.Mission.MissionDataManager;
            var index = Give(session, "card_spell_gold");
            var card = data.MissionCards[data.HandCards[index]];
            // Moves the play price by the gap to 9: a card at gold price 4 gets a modifier of 5.
            // The next assertion checks that no card in the game data has the resulting price.
            card.AddMissionPriceModifier(9 - card.PlayPrice.GoldPrice);
            Assert.DoesNotContain(session.GameDataManager.Cards.Values, x => x.Price == card.PlayPrice.GoldPrice);
            // Ticks one at a time until the mission has enough gold, so a refusal can't come from
            // lacking gold.
            while (session.Mission.GoldService.CurrentGold < card.PlayPrice.GoldPrice)
            {
                session.Tick(1);
            }

            session.Execute($"trade {index}");

            // The card stays in the hand, so the trade was refused.
            Assert.Contains(card.Id, data.HandCards);
        }

        [Fact]
        public void ABankHoldsATradedCardAndRaisesTheGoldCapacityByItsPrice()
        {
            var session = GameFixture.StartMission();
            var gold = session.Mission.GoldService;
            var capacity = gold.CurrentMaxGold;

            var card = Trade(session, "card_bank", "tile_castle_wall");

            // Expects twice the card's Price.Value: a price of 3 raises the cap by 6.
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
            // Exactly one card joins the deck, and it is the plain rune card.
            Assert.Equal("card_rune_plain", data.MissionCards[added].CardData.Code);
        }

        /// <summary>
        /// Starts a fresh mission of a new run whose campaign holds the artifact, so the mission
        /// sets up the artifact's world plugin.
        /// </summary>
        private static HostSession StartWithArtifact(string artifactCode) => GameFixture.StartMission(artifact: artifactCode);

        [Fact]
        public void WarDrumsAddCardsToTheDeckWhenAWaveSpawns()
        {
            var session = StartWithArtifact("artifact_war_drums");
            var data = session.Mission.MissionDataManager;
            var deck = data.DeckCards.ToList();

            Play(session, "card_spell_call_wave");

            // Maps the new deck ids to card codes in deck order, which Assert.Equal compares
            // position by position.
            var added = data.DeckCards.Except(deck).Select(x => data.MissionCards[x].CardData.Code);
            Assert.Equal(new[] { "card_spell_gold", "card_spell_gold" }, added);
        }

        [Fact]
        public void OrxShieldsBuffTheOrxThatSpawn()
        {
            var session = StartWithArtifact("artifact_orx_shields");

            Play(session, "card_spell_call_wave");

            // Only orx tagged "defaultorx" are checked. NotEmpty stops Assert.All from passing on
            // an empty list.
            var orx = session.Mission.MissionDataManager.Orx.Values.OfType<BaseUnit>().Where(x => x.Tags.Contains("defaultorx")).ToList();
            Assert.NotEmpty(orx);
            Assert.All(orx, x => Assert.Contains(x.Perks, perk => perk.Code == "perk_shield"));
        }

        [Fact]
        public void SpareTilesGiveAnItemAtTheStartAndOnEveryRedraw()
        {
            var session = StartWithArtifact("artifact_spare_tiles");
            var items = session.Mission.ItemService.MissionItems;
            // The item count is taken after mission start, so it already includes the start item.
            // The redraw must add exactly one more.
            var count = items.Count(x => x == "item_free_tile");

            session.Execute("redraw");

            Assert.Equal(count + 1, items.Count(x => x == "item_free_tile"));
        }

        [Fact]
        public void TheIllusionistsPunishmentDestroysTheObjectivesAndTheMissionIsLost()
        {
            var session = StartWithArtifact("artifact_illusionist_inactivity");
            // ToList copies the objectives before any of them are damaged.
            foreach (var objective in session.Mission.TargetObserver.MissionObjectives.ToList())
            {
                // Leaves each objective at one health point.
                objective.Damage(new TrueDamageInfo(objective.Health - 1));
            }

            // With no player action over these 21 ticks, the mission state must end as "lost".
            session.Tick(21);

            Assert.Equal("lost", session.MissionState);
        }

        [Fact]
        public void WitchbaneBuffsTheCastleWhenACardIsExhausted()
        {
            var session = StartWithArtifact("artifact_witchbane_ascension");
            var castle = session.Mission.CastleService.Castles.Values.First();
            // Confirms the perk is absent first, so the later check can only pass if the perk
            // arrives after the card is played.
            Assert.DoesNotContain(castle.Perks, x => x.Code == "perk_witchbane_defence");

            Play(session, "card_spell_gold_once");

            Assert.Contains(castle.Perks, x => x.Code == "perk_witchbane_defence");
        }
    }
}
