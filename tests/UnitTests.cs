using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Each orx kind, boss, warrior and tower runs its state machine in a ticking mission: it
    /// reaches its fighting state and, in the end, its dead state.
    /// </summary>
    [Collection("GameScopes")]
    public class UnitTests : System.IDisposable
    {
        /// <summary>
        /// Leaves no run of the small campaigns behind for the tests that walk campaign_main, and
        /// leaves the campaign screen, as a GlobalScope.Restart elsewhere would need it rebuilt.
        /// </summary>
        public void Dispose() => GameFixture.EndRun();

        private static HostSession StartCampaignMission(string campaignCode) => GameFixture.StartMission(campaignCode);

        private static Dictionary<string, HashSet<string>> Watch(HostSession session, float seconds) => GameFixture.Watch(session, seconds);

        /// <summary>
        /// Whether a tile other than the castle's and the vaults' lies within three tiles of the
        /// castle, where a boss beside the castle looks for its target.
        /// </summary>
        private static bool HasSideTileBesideCastle(HostSession session)
        {
            var data = session.Mission.MissionDataManager;
            var castle = session.Mission.CastleService.Castles.Values.Single().Locations;
            return data.Tiles.Keys.Except(castle).Except(data.Vaults.Keys)
                .Any(x => castle.Any(c => System.Math.Abs(x.X - c.X) <= 3 && System.Math.Abs(x.Y - c.Y) <= 3));
        }

        /// <summary>
        /// The towers wait, then shoot at the orx of every kind that come with the waves; each
        /// kind reaches its fighting state and dies, and the mission is won.
        /// </summary>
        [Fact]
        public void EachOrxKindComesWithTheWavesFightsAndDiesToTheTowers()
        {
            var session = StartCampaignMission("campaign_orx_kinds");
            var towers = session.Mission.CastleService.Towers.ToList();
            Assert.All(towers, x => Assert.False(x.HasTargetInAttackRange()));
            var strikes = 0;
            towers.ForEach(x => x.OnStrike += (_, _) => strikes++);

            var seen = Watch(session, 600);

            foreach (var (unitCode, fightingState) in new[] { ("orx_kind_default", "Fighting"), ("orx_kind_demolisher", "ChasingTarget"),
                         ("orx_kind_medevac", "Healing"), ("orx_kind_trojan", "SpawningSquad"), ("orx_kind_giga", "Fighting"),
                         ("orx_kind_berserk_giga", "AttackTarget") })
            {
                Assert.Contains(fightingState, seen[unitCode]);
                Assert.Contains(nameof(AliveState.Dead), seen[unitCode]);
            }

            Assert.True(strikes > 0);
            Assert.Equal("won", session.MissionState);
        }

        /// <summary>
        /// Brutalkh's cast kills every player target where it lands, the one-tile start castle
        /// too, so its mission ends lost before the boss can be beaten.
        /// </summary>
        [Theory]
        [InlineData("brutalkh", "Casting", "lost")]
        [InlineData("trixturgh", nameof(AliveState.Dead), "won")]
        public void EachRegularBossWakesWithTheBossWaveAndCasts(string boss, string lastState, string missionState)
        {
            // The boss smashes the first corner beside its own that holds a tile other than a vault:
            // a side building that the map lays at random beside the castle would take the blow
            // meant for the castle, so the mission starts again on a map without one there.
            var session = StartCampaignMission("campaign_boss_" + boss);
            for (var i = 0; i < 20 && HasSideTileBesideCastle(session); i++)
            {
                GameFixture.EndRun();
                session = StartCampaignMission("campaign_boss_" + boss);
            }

            Assert.False(HasSideTileBesideCastle(session));
            Assert.Equal("boss_kind_" + boss, session.Mission.BossService.BossModel.Code);

            var seen = Watch(session, 900);

            Assert.Superset(new HashSet<string> { "Sleeping", "Preparing", "Casting", lastState }, seen["orx_kind_boss_" + boss]);
            Assert.Equal(missionState, session.MissionState);
        }
    }
}
