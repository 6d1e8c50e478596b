/*
 * Plays tile and spell cards into fresh board-campaign missions through the host and checks the
 * board state, gold and wave timing they produce. The helpers pass through to GameFixture. Give
 * returns a hand index that can be used to build a transaction directly, and Play takes an
 * optional board point. Placements scale the side from FreeSide by 2 and 3 to walk a straight line
 * outward. A GoldGenerators recorder counts only grants made after it is created, so where it is
 * created decides which payouts a test sees.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Transactions.Cards;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Roads and castles that close from several tiles, and the spells played on closed roads,
    /// on camps and on caravans, in a fresh mission of the board campaign through the host.
    /// </summary>
    [Collection("GameScopes")]
    public class RoadSpellTests
    {
        private static HostSession StartFreshMission() => GameFixture.StartMission(GameFixture.BoardCampaign);

        /// <summary>
        /// Returns the card's index in the hand, which HandCards maps to the mission card's key.
        /// </summary>
        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static MissionCard Play(HostSession session, string cardCode, Point? at = null) => GameFixture.Play(session, cardCode, at);

        private static Point FreeSide(HostSession session) => GameFixture.FreeSide(session, 3);

        /// <summary>
        /// Lays a castle gate, a road tile and a second gate facing away, and returns the side.
        /// </summary>
        private static Point LayRoad(HostSession session)
        {
            // With side (1,0), the three tiles land at (1,0), (2,0) and (3,0), gate, road, gate.
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            Play(session, "tile_castle_gate", new Point(3 * side.X, 3 * side.Y));
            return side;
        }

        [Fact]
        public void GateRoadAndGateCloseARoadThatPaysGoldPerPart()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            // Created before the road is laid, so the payout for closing it is the grant recorded.
            var gold = new GoldGenerators(session);

            var side = LayRoad(session);

            var road = Assert.Single(data.Roads.Values);
            // The gate, the road tile and the far gate each count as one part.
            Assert.Equal(3, road.RoadParts.Count);
            Assert.Contains(new Point(3 * side.X, 3 * side.Y), road.Locations);
            // With three parts, the single payout is 3 gold.
            Assert.Equal(3, Assert.Single(gold.Added).Gold);
        }

        [Fact]
        public void AGateAloneLeavesTheRoadOpen()
        {
            var session = StartFreshMission();
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));

            // The gate and road tile give two road parts, but no road exists until a second gate
            // closes it.
            Assert.Equal(2, session.Mission.MissionDataManager.RoadParts.Values.Count());
            Assert.Empty(session.Mission.MissionDataManager.Roads);
        }

        [Fact]
        public void CastleTowerTilesFacingEachOtherJoinIntoOneCastle()
        {
            var session = StartFreshMission();
            var castles = session.Mission.CastleService.Castles;
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            // Beside the road tile a tower tile opens one side; a second one laid there faces it.
            var first = new Point(2 * side.X + side.Y, 2 * side.Y + side.X);
            var before = castles.Count;

            // FirstRotation supplies the rotation the tower is laid with here.
            GameFixture.Play(session, "tile_castle_tower", first, GameFixture.FirstRotation(session, "tile_castle_tower", first));
            // One tower tile alone does not add a castle.
            Assert.Equal(before, castles.Count);
            // Assert.Single requires the first tower to leave exactly one side open; the second
            // tower goes on the neighbouring tile across it.
            var open = Assert.Single(session.Mission.MissionDataManager.CastleParts.Values, x => x.Location == first).Sides;
            var second = first.GetNeighbour(Assert.Single(open));
            Play(session, "tile_castle_tower", second);

            Assert.Equal(before + 1, castles.Count);
            var castle = Assert.Single(castles.Values, x => x.CastleParts.Count == 2);
            // Both point lists are sorted the same way, so the check ignores the order of the
            // castle's parts.
            Assert.Equal(new[] { first, second }.OrderBy(x => x.X).ThenBy(x => x.Y),
                castle.CastleParts.Select(x => x.Location).OrderBy(x => x.X).ThenBy(x => x.Y));
        }

        [Fact]
        public void RoadSpellsPayGoldAndDelayTheWaveByTheRoadsLength()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            var data = mission.MissionDataManager;
            var side = LayRoad(session);
            var road = Assert.Single(data.Roads.Values);
            // Created after the road is closed, so its closing payout is left out and only the
            // spell's grant counts.
            var gold = new GoldGenerators(session);
            var time = mission.WaveService.WaveSpawnTimeFromStartSec;

            Play(session, "card_spell_delay_wave_on_road");
            // The expected time is the earlier value less 3 × 5, so 100 becomes 85 for this
            // three-part road.
            Assert.Equal(time - 3 * 5, mission.WaveService.WaveSpawnTimeFromStartSec);

            // The card screen drops a road spell on one tile of the road.
            var index = Give(session, "card_spell_coins_per_road");
            var card = data.MissionCards[data.HandCards[index]];
            // The transaction is built by hand because Play has no parameter for the target road.
            mission.TransactionService.Process(new PlayCardTransaction(card, side, road));
            Assert.Equal(3, Assert.Single(gold.Added).Gold);
        }

        [Fact]
        public void TournamentJoinsTheCampsInRangeIntoTheTargetCamp()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            // One camp stands on the gate and one on the road tile next to it.
            Play(session, "card_camp_swordsmen", side);
            Play(session, "card_camp_swordsmen", new Point(2 * side.X, 2 * side.Y));
            var target = Assert.Single(data.Camps.Values.OfType<Camp>(), x => x.Location == side);
            var perks = target.Perks.Count;

            Play(session, "card_spell_tournament", side);
            // The join takes effect only after a tick.
            session.Tick(1);

            // Only the target camp is left, and it is the same instance as before.
            Assert.Equal(target, Assert.Single(data.Camps.Values.OfType<Camp>()));
            Assert.Equal(perks + 1, target.Perks.Count);
        }

        [Fact]
        public void OrchardPaysMoreForEachOrchardBesideTheCamp()
        {
            var session = StartFreshMission();
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            Play(session, "card_camp_swordsmen", side);
            Play(session, "card_orchard", new Point(2 * side.X, 2 * side.Y));
            var gold = new GoldGenerators(session);

            Play(session, "card_spell_orchard", side);

            // The single grant must be 6 gold, written as 4 + 2.
            Assert.Equal(4 + 2, Assert.Single(gold.Added).Gold);
        }

        [Fact]
        public void RestoreCaravansBringsBackTheKilledCaravan()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            Play(session, "card_trading_post", side);
            Play(session, "card_bazaar", new Point(2 * side.X, 2 * side.Y));
            // Two trading posts on the road give exactly one caravan.
            Assert.Equal(2, data.TradingPosts.Count);
            var caravan = Assert.Single(data.CaravanUnits);
            caravan.Kill();
            // The tick processes the kill so the caravan leaves the Alive state before the spell.
            session.Tick(1);
            Assert.NotEqual(AliveState.Alive, caravan.AliveState);

            Play(session, "card_spell_restore_caravans");

            Assert.Equal(AliveState.Alive, caravan.AliveState);
        }
    }
}
