/*
 * Each test starts a fresh board campaign mission, lays a castle gate on a free side of the castle
 * and plays one building card on that cell. It then drives the mission with further plays and
 * ticks and checks that building's effect on perks, camps, gold, the deck, prices, redraws or
 * wonders. The two Build overloads share the placement checks. Times scales the free side's offset
 * to reach cells further out along the same line, where roads, gates, houses and camps go.
 * gold.Added holds (amount, location) pairs and is read only from a count taken just before the
 * step under test.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData.Interfaces;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Building cards played next to the castle in a fresh mission of the shipped campaign, each
    /// building carrying one building plugin whose own effect is checked.
    /// </summary>
    [Collection("GameScopes")]
    public class BuildingPluginTests
    {
        /// <summary>
        /// Starts a fresh mission on the board, whose castle has free ground on every side.
        /// </summary>
        private static HostSession StartMission() => GameFixture.StartMission(GameFixture.BoardCampaign);

        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static MissionCard Play(HostSession session, string cardCode, Point? at = null) => GameFixture.Play(session, cardCode, at);

        private static Point FreeSide(HostSession session) => GameFixture.FreeSide(session, 3);

        /// <summary>
        /// Scales the offset by i, e.g. a side of (0, -1) with i = 3 gives (0, -3), so the cells
        /// one, two and three steps out lie on one straight line.
        /// </summary>
        private static Point Times(Point side, int i) => new Point(i * side.X, i * side.Y);

        /// <summary>
        /// Lays the castle gate on a free side and plays the building card on it.
        /// </summary>
        private static Building Build(HostSession session, string cardCode, out Point side)
        {
            // The building is then played on the same cell as the gate, and that cell is handed
            // back through side so later roads and gates can be laid along it.
            side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            return Build(session, cardCode, side);
        }

        private static Building Build(HostSession session, string cardCode, Point at)
        {
            Play(session, cardCode, at);
            // Exactly one building must stand on the played cell, and its model code must be the
            // one the card spawns, so a play that landed elsewhere or built something else fails
            // here.
            var building = Assert.Single(session.Mission.MissionDataManager.Buildings.Values.OfType<Building>(), x => x.Location == at);
            Assert.Equal(session.GameDataManager.Cards.GetItem(cardCode).SpawnObjectCode, ((IBuildingModel<string>)building.BuildingModel).Code);

            // The messenger takes in new event consumers on the next frame.
            session.Tick(HostSession.TickStepSeconds);
            return building;
        }

        private static void CallWaveAndKillIt(HostSession session)
        {
            Play(session, "card_spell_call_wave");
            // ToList copies the orx first, so the loop does not walk the live collection while
            // each one is killed.
            foreach (var orx in session.Mission.MissionDataManager.Orx.Values.OfType<BaseUnit>().ToList())
            {
                orx.Kill();
            }

            // The one-second tick lets the mission run on past the cleared wave; the depository
            // test counts on it to reach the dawn payout.
            session.Tick(1);
        }

        [Fact]
        public void CastlePerkBuildingAddsAMissionPerkForEachCastleAndForEachNewOne()
        {
            var session = StartMission();
            var perks = session.Mission.PerkService.MissionPerks;
            var before = perks.Count(x => x.Code == "perk_castle_health");

            Build(session, "card_castle_perk", out var side);
            var castles = session.Mission.CastleService.Castles.Count;
            // One perk_castle_health is added for each castle already standing, e.g. with 2
            // castles and none before, the count goes from 0 to 2.
            Assert.Equal(before + castles, perks.Count(x => x.Code == "perk_castle_health"));

            var wall = session.GameDataManager.Cards.GetItem("tile_castle_wall");
            var mission = session.Mission;
            // The wall goes on the first cell GetSuitableLocations offers and adds a castle, so
            // the plugin must add one more perk for it.
            Play(session, "tile_castle_wall", CardPlayHelper.GetSuitableLocations(wall, mission.MissionDataManager, mission.NomadLandService).First());
            Assert.Equal(castles + 1, session.Mission.CastleService.Castles.Count);
            Assert.Equal(before + castles + 1, perks.Count(x => x.Code == "perk_castle_health"));
        }

        [Fact]
        public void RageBuildingBuffsEveryOrxEachCooldownOfTheNight()
        {
            var session = StartMission();
            Build(session, "card_orx_rage_at_night", out _);
            Play(session, "card_spell_call_wave");
            var orx = session.Mission.MissionDataManager.Orx.Values.ToList();
            Assert.NotEmpty(orx);
            Assert.All(orx, x => Assert.DoesNotContain(x.Perks, p => p.Code == "perk_orx_rage"));

            // The orx list was fixed before the tick, so the same units that lacked the perk must
            // all have it after these three seconds.
            session.Tick(3);

            Assert.All(orx, x => Assert.Contains(x.Perks, p => p.Code == "perk_orx_rage"));
        }

        [Fact]
        public void ADestroyedRageBuildingDoesNotBuffTheOrxAtNight()
        {
            var session = StartMission();
            // The building is killed before the wave is called, so none of the orx that come may
            // get the rage perk.
            Build(session, "card_orx_rage_at_night", out _).Kill();
            Play(session, "card_spell_call_wave");
            var orx = session.Mission.MissionDataManager.Orx.Values.ToList();
            Assert.NotEmpty(orx);

            session.Tick(3);

            Assert.All(orx, x => Assert.DoesNotContain(x.Perks, p => p.Code == "perk_orx_rage"));
        }

        [Fact]
        public void AHouseInTheZoneOfAGarrisonCallsASquadOutOfIt()
        {
            var session = StartMission();
            var data = session.Mission.MissionDataManager;
            Build(session, "card_garrison", out var side);
            // The road lies two steps out from the gate, and no camp exists before the house is
            // built on that road cell.
            Play(session, "tile_field_road", Times(side, 2));
            Assert.Empty(data.Camps);

            Build(session, "card_house", Times(side, 2));
            // Ticks up to 60 seconds, stopping as soon as a camp appears, so a squad that never
            // comes fails on Assert.Single instead of looping on.
            for (var i = 0; i < 60 && data.Camps.Count == 0; i++)
            {
                session.Tick(1);
            }

            var camp = Assert.Single(data.Camps.Values);
            Assert.Equal("camp_militia", camp.CampCode);
        }

        [Fact]
        public void DepositoryBanksSilverForCardsPlayedAndPaysGoldAtDawn()
        {
            var session = StartMission();
            var gold = new GoldGenerators(session);
            var depository = Build(session, "card_depository", out var side);

            // The first card after the depository's own is skipped: the gate and the wave bank 2 x 50
            // silver, a gold coin at dawn.
            Play(session, "tile_field_road", Times(side, 2));
            Play(session, "tile_castle_gate", Times(side, 3));
            // Only gold added from here on is checked, which leaves out any payout from the
            // earlier plays.
            var before = gold.Added.Count;
            CallWaveAndKillIt(session);

            // The dawn payout is one coin, logged at the depository's own cell.
            Assert.Contains(gold.Added.Skip(before), x => x == (1, depository.Location));
        }

        [Theory]
        [InlineData("card_village_hall", 3)]
        [InlineData("card_gold_for_zone", 0)]
        public void GoldBuildingOnAClosedRoadPaysGoldWhereItStands(string cardCode, int roadGold)
        {
            var session = StartMission();
            var gold = new GoldGenerators(session);
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", Times(side, 2));
            Play(session, "tile_castle_gate", Times(side, 3));
            // Gold logged up to the closing of the road is skipped, so only what the building adds
            // is checked.
            var before = gold.Added.Count;

            // The building goes on the road cell between the two gates, so it stands on a closed
            // road of three parts: gate, road and gate.
            var building = Build(session, cardCode, Times(side, 2));

            // The village pays a coin per road part; the zone building a coin per zone tile.
            var expected = roadGold > 0 ? roadGold : session.Mission.MissionDataManager.InfluenceZones.GetZoneByLocation(building.Location).Count;
            // Assert.Single also requires the building to add gold exactly once, e.g. the village
            // hall gives (3, its cell) for the three road parts.
            Assert.Equal((expected, building.Location), Assert.Single(gold.Added.Skip(before)));
        }

        [Fact]
        public void ForgeOnARoadThatClosesAddsCardsToTheDrawDeck()
        {
            var session = StartMission();
            var deck = session.Mission.MissionDataManager.DeckCards;
            Build(session, "card_forge", out var side);
            Play(session, "tile_field_road", Times(side, 2));
            // The count is taken after the open road is laid, so only the cards added when the
            // gate closes it are counted.
            var before = deck.Count;

            Play(session, "tile_castle_gate", Times(side, 3));

            // Three road parts at half a card each, rounded up.
            Assert.Equal(before + 2, deck.Count);
        }

        [Fact]
        public void LibraryMakesACastleCardInTheHandCheaperWhenACastleIsAdded()
        {
            var session = StartMission();
            var data = session.Mission.MissionDataManager;
            Build(session, "card_library", out var side);
            Give(session, "tile_castle_wall");
            // These hand cards are fixed in a list now and their PlayPrice is read again after the
            // play, so a total lower by one means 1 gold less over all of them.
            var castleCards = data.HandCards.Select(x => data.MissionCards[x]).Where(x => x.CardData.HasCastles).ToList();
            var price = castleCards.Sum(x => x.PlayPrice.GoldPrice);

            var wall = session.GameDataManager.Cards.GetItem("tile_castle_wall");
            Play(session, "tile_castle_wall", CardPlayHelper.GetSuitableLocations(wall, data, session.Mission.NomadLandService).First());

            Assert.Equal(price - 1, castleCards.Sum(x => x.PlayPrice.GoldPrice));
        }

        [Fact]
        public void RoofGivesTheWorldItsPerkWhileACampIsInRange()
        {
            var session = StartMission();
            var world = session.Mission.WorldService.World;
            Build(session, "card_roof", out var side);
            Play(session, "tile_field_road", Times(side, 2));
            // The road alone brings no perk; the swordsmen camp played on that road cell must add
            // it.
            Assert.DoesNotContain(world.Perks, x => x.Code == "perk_gold_capacity");

            Play(session, "card_camp_swordsmen", Times(side, 2));

            Assert.Contains(world.Perks, x => x.Code == "perk_gold_capacity");
        }

        [Fact]
        public void ACampSentToTheFightClubDisbandsForRedraws()
        {
            var session = StartMission();
            var data = session.Mission.MissionDataManager;
            var club = Build(session, "card_fight_club", out var side);
            Play(session, "tile_field_road", Times(side, 2));
            Play(session, "card_camp_swordsmen", Times(side, 2));
            var camp = Assert.Single(data.Camps.Values);
            var redraws = session.Mission.RedrawService.RedrawsLeft;
            Assert.Equal(0, redraws);
            // The club's cell must already be among the camp's move targets before the move is
            // tried.
            Assert.Contains(camp.GetMoveLocations(), x => x.Location == club.Location);

            Assert.True(camp.TryMove(club.Location));

            // The two redraws come at once with the move, while the camp is checked as gone only
            // after ten seconds of ticks.
            Assert.Equal(2, session.Mission.RedrawService.RedrawsLeft);
            session.Tick(10);
            Assert.Empty(data.Camps);
        }

        [Fact]
        public void WonderSpawnerRaisesWondersUpToItsLimit()
        {
            var session = StartMission();
            var wonders = session.Mission.WonderService;
            Assert.Equal(0, wonders.WondersCount);
            Build(session, "card_wonder_spawner", out _);

            session.Tick(30);
            var count = wonders.WondersCount;
            session.Tick(30);

            // Reaching the limit stops the spawning; the wonder picked a cooldown ahead, while the
            // one just spawned was not yet counted, still comes.
            var limit = int.Parse(session.GameDataManager.Plugins.GetItem("plugin_wonder_spawner").Settings["WondersAmountToStopSpawn"]);
            Assert.Equal(limit + 1, count);
            Assert.Equal(count, wonders.WondersCount);
        }
    }
}
