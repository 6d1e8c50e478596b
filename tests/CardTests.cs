/*
 * Checks that each card kind changes the mission when played through the host's text commands:
 * "play" (hand index, then coordinates for placed cards), "redraw", "trade" and "discard". Every
 * test starts a fresh board-campaign mission, gives itself the card it needs, and reads the card's
 * hand index from Give to build the command. Tile tests work outward from the gate tile's
 * location, so later tiles land at multiples of that direction. Gold checks are written as 10
 * minus one amount per card played.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.LocalizationData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Cards played from the hand in a fresh mission of the board campaign, through the host's
    /// hand commands; each play must change the world.
    /// </summary>
    [Collection("GameScopes")]
    public class CardTests
    {
        /// <summary>
        /// The optional campaign card is passed on to the fixture; only the orx-horde test sets it,
        /// and the others start with null.
        /// </summary>
        private static HostSession StartFreshMission(string campaignCard = null) => GameFixture.StartMission(GameFixture.BoardCampaign, campaignCard: campaignCard);

        /// <summary>
        /// Returns the given card's index in the hand, which is the first argument of the "play"
        /// and "trade" commands.
        /// </summary>
        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        /// <summary>
        /// Returns the side the tile was played on, a unit step such as (1,0), from which the tests
        /// derive further spots.
        /// </summary>
        private static Point PlayGate(HostSession session, string tileCard = "tile_castle_gate") => GameFixture.PlayGate(session, tileCard);

        [Fact]
        public void TileCardsBuildACastleAndLayRoadsThatOtherTilesJoin()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            var gate = PlayGate(session);
            // Two steps out along the gate's direction; for a gate at (1,0) the road goes to
            // (2,0).
            var road = new Point(2 * gate.X, 2 * gate.Y);
            session.Execute($"play {Give(session, "tile_field_road")} {road.X} {road.Y}");
            // The wall goes on the opposite side of the centre; for a gate at (1,0) it lands at
            // (-1,0).
            session.Execute($"play {Give(session, "tile_castle_wall")} {-gate.X} {-gate.Y}");

            // The castle building has no open sides: the wall tile closes a castle of its own,
            // with its own towers.
            var castle = Assert.Single(session.Mission.CastleService.Castles.Values, x => x.CastleParts[0].Location == new Point(-gate.X, -gate.Y));
            Assert.Equal(4, castle.Towers.Count);
            Assert.True(data.RoadParts.HasRoadPartAtLocation(road));
            Assert.Equal(10 - 3 - 2 - 2, session.Mission.GoldService.CurrentGold);
        }

        [Fact]
        public void TilesLaidUpToAVillageWinItOver()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            var data = mission.MissionDataManager;
            // The village nearest the map centre by the Manhattan distance below is the one the
            // tiles grow toward.
            var village = mission.VillageService.Villages.OrderBy(x => Distance(x.Location, Point.Center)).First();
            Assert.True(village.IsNeutral);

            PlayGate(session, "tile_castle_wall");
            // The cap of 30 plays keeps a village that never turns from looping forever; the
            // assertion after the loop then fails instead.
            for (var i = 0; i < 30 && village.IsNeutral; i++)
            {
                var index = Give(session, "tile_field_plain");
                var cardData = data.MissionCards[data.HandCards[index]].CardData;
                // Of the spots the plain tile may take, the one nearest the village is chosen, so
                // each play moves the tiles closer.
                var place = CardPlayHelper.GetSuitableLocations(cardData, data, mission.NomadLandService)
                    .OrderBy(x => Distance(x, village.Location)).First();
                // With gold under 1, the mission runs one second before the play is sent.
                if (mission.GoldService.CurrentGold < 1)
                {
                    session.Tick(1);
                }

                session.Execute($"play {index} {place.X} {place.Y}");
            }

            Assert.False(village.IsNeutral);
        }

        [Fact]
        public void TwoNomadTilesFacingEachOtherCloseANomadLand()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            var data = mission.MissionDataManager;
            var wall = PlayGate(session, "tile_castle_wall");
            var first = new Point(2 * wall.X, 2 * wall.Y);

            // The rotation comes from the fixture, so the tile is laid in the first orientation it
            // accepts; one part alone does not yet close a nomad land.
            GameFixture.Play(session, "tile_nomad_camp", first, GameFixture.FirstRotation(session, "tile_nomad_camp", first));
            Assert.Single(mission.NomadLandService.NomadLandParts);
            Assert.Empty(mission.NomadLandService.NomadLands);
            // The neighbour whose shared border is nomad ground is the open side; a second camp
            // there closes the land.
            var open = first.GetNeighbours().First(x =>
                data.Borders.TryGetValue(new Border(first, x), out var ground) && ground == GroundType.NomadLand);
            session.Execute($"play {Give(session, "tile_nomad_camp")} {open.X} {open.Y}");

            Assert.Single(mission.NomadLandService.NomadLands);
            Assert.Contains(open, mission.NomadLandService.NomadLandTiles);
        }

        /// <summary>
        /// Manhattan distance; for (1,2) and (3,-1) it is 2 + 3 = 5.
        /// </summary>
        private static int Distance(Point a, Point b) => System.Math.Abs(a.X - b.X) + System.Math.Abs(a.Y - b.Y);

        [Fact]
        public void BarracksCardBuildsOnTheRoadWithItsPlugin()
        {
            var session = StartFreshMission();
            var gate = PlayGate(session);

            session.Execute($"play {Give(session, "card_barracks")} {gate.X} {gate.Y}");

            var building = Assert.Single(session.Mission.MissionDataManager.Buildings.Values, x => x.Location == gate);
            // The model is cast to the string-keyed interface to read its code.
            Assert.Equal("building_barracks", ((IBuildingModel<string>)building.BuildingModel).Code);
            Assert.Equal(10 - 2 - 5, session.Mission.GoldService.CurrentGold);
        }

        [Fact]
        public void SpellCardsCallAWaveHurtItsOrxAddCardsAndItems()
        {
            var session = StartFreshMission();
            var mission = session.Mission;

            session.Execute($"play {Give(session, "card_spell_call_wave")}");
            Assert.Single(mission.WaveService.SpawnedWaves);
            // The orx are captured before the damage spell so the same units are checked after it;
            // BaseUnit exposes their health.
            var orx = mission.MissionDataManager.Orx.Values.OfType<BaseUnit>().ToList();
            Assert.NotEmpty(orx);
            session.Execute($"play {Give(session, "card_spell_damage_all_orx")}");
            Assert.All(orx, x => Assert.True(x.CurrentHealth < x.Health));

            var deck = mission.MissionDataManager.DeckCards.Count;
            session.Execute($"play {Give(session, "card_spell_add_gate_cards")}");
            // The spell adds exactly two cards to the deck.
            Assert.Equal(deck + 2, mission.MissionDataManager.DeckCards.Count);
            session.Execute($"play {Give(session, "card_item_free_spell")}");
            Assert.Contains("item_free_spell", mission.ItemService.MissionItems);
        }

        [Fact]
        public void RedrawDealsANewHandAndOnceTheFreeOnesAreUsedBringsTheWavesNearer()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            var redraws = session.Mission.RedrawService;
            var waves = session.Mission.WaveService;
            // ToList copies the hand, so the comparison after the redraw is against the old cards
            // rather than the live collection.
            var hand = data.HandCards.ToList();

            session.Execute("redraw");
            Assert.NotEqual(hand, data.HandCards);
            Assert.Equal(hand.Count, data.HandCards.Count);

            // Uses up every free redraw; the redraw after them is the first to carry a wave spawn
            // penalty.
            while (redraws.RedrawsLeft > 0)
            {
                session.Execute("redraw");
            }

            session.Execute("redraw");
            var penalty = redraws.CurrentRedrawWaveSpawnPenalty;
            Assert.True(penalty > 0);
            var clock = waves.WaveSpawnTimeFromStartSec;
            // Each further redraw pushes the wave spawn time by the current penalty; with a clock
            // of 60 and a penalty of 10 it becomes 70.
            session.Execute("redraw");
            Assert.Equal(clock + penalty, waves.WaveSpawnTimeFromStartSec);
        }

        [Fact]
        public void AMarketTradesACardForGold()
        {
            var session = StartFreshMission();
            var gate = PlayGate(session);
            session.Execute($"play {Give(session, "card_market")} {gate.X} {gate.Y}");
            var data = session.Mission.MissionDataManager;
            var index = Give(session, "tile_castle_wall");
            var card = data.MissionCards[data.HandCards[index]];
            var price = card.PlayPrice.GoldPrice;
            // Records the gold added during the trade as (amount, location) pairs; the assertion
            // expects exactly one, from the market at the gate.
            var generators = new GoldGenerators(session);

            // For a card price of 3 the market adds ceil(3 × 1.5) = ceil(4.5) = 5 gold.
            session.Execute($"trade {index}");

            Assert.DoesNotContain(card.Id, data.HandCards);
            // The market pays the card's price times its GoldMultiplier (1.5), rounded up.
            Assert.Equal(((int)System.Math.Ceiling(price * 1.5), gate), Assert.Single(generators.Added));
        }

        [Fact]
        public void TheOrxPlayTheirCardWhenTheFirstWaveComes()
        {
            var session = StartFreshMission("card_orx_horde");
            var mission = session.Mission;
            Assert.Single(mission.MissionDataManager.OrxHandCards);

            session.Execute($"play {Give(session, "card_spell_call_wave")}");

            Assert.Empty(mission.MissionDataManager.OrxHandCards);
            // Once the orx card has been played on the first wave, the multiplier waiting to be
            // added is 1.
            Assert.Equal(1f, mission.WaveService.NextWaveCountMultiplierToAdd);
        }

        [Fact]
        public void ResetHandSpellDealsANewHand()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            var index = Give(session, "card_spell_reset_hand");
            // The spell's own index is left out because the spell leaves the hand when played; the
            // new hand must differ from the rest while keeping its size.
            var hand = data.HandCards.Where((_, i) => i != index).ToList();

            session.Execute($"play {index}");

            Assert.NotEqual(hand, data.HandCards);
            Assert.Equal(hand.Count, data.HandCards.Count);
        }

        [Fact]
        public void DiscardMovesTheCardToTheDiscardPile()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            // The card's id is read before discarding, because index 0 then holds another card.
            var card = data.HandCards[0];

            session.Execute("discard 0");

            Assert.DoesNotContain(card, data.HandCards);
            Assert.Contains(card, data.DiscardedCards);
        }

        [Fact]
        public void ACardWithNoPlaceOrDearerThanTheGoldCannotBePlayed()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            // Gives the card and returns its mission card, so CanPlay and its error message can be
            // read.
            MissionCard Card(string code) => data.MissionCards[data.HandCards[Give(session, code)]];
            var road = Card("tile_field_road");
            var wall = Card("tile_castle_wall");

            // The castle has no gate yet: no side takes a road.
            Assert.False(road.CanPlay);
            Assert.Equal(LocalizationDataManager.Translate("PlayErrorNotSpawnPlace"), road.CanPlayErrorMessage);
            Assert.True(wall.CanPlay);
            var gold = session.Mission.GoldService;
            // Pays enough to leave one gold less than the wall's price; with 10 gold and a price
            // of 3 it pays 8 and leaves 2.
            gold.Pay(gold.CurrentGold - wall.PlayPrice.GoldPrice + 1);

            Assert.False(wall.CanPlay);
            Assert.Equal(LocalizationDataManager.Translate("PlayErrorGold"), wall.CanPlayErrorMessage);
        }
    }
}
