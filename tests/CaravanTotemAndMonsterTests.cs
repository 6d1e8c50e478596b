using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.AgroTotem;
using Orx.Core.Domain.Wonders;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// The last orx kinds run in a ticking mission: the caravan, the agro totem, and monsters
    /// with their lair.
    /// </summary>
    [Collection("GameScopes")]
    public class CaravanTotemAndMonsterTests : System.IDisposable
    {
        public void Dispose() => GameFixture.EndRun();

        private static HostSession StartCampaignMission(string campaignCode) => GameFixture.StartMission(campaignCode);

        private static Dictionary<string, HashSet<string>> Watch(HostSession session, float seconds) => GameFixture.Watch(session, seconds);

        private static void Play(HostSession session, string cardCode, Point at) => GameFixture.Play(session, cardCode, at);

        private static Point FreeSide(HostSession session) => GameFixture.FreeSide(session, 3);

        /// <summary>
        /// A bazaar built beside a trading post sends its caravan out: it walks to the post to
        /// load, back to the bazaar to unload, and the raiders that come for the castle kill it.
        /// </summary>
        [Fact]
        public void TheCaravanShuttlesBetweenTheTradingPostAndTheBazaarAndIsKilled()
        {
            var session = StartCampaignMission("campaign_caravan");
            // The side the first raiders come from.
            var spawn = session.Mission.WaveService.WavesToSpawn.Peek().Parts[0].Location;
            var side = System.Math.Abs(spawn.X) > System.Math.Abs(spawn.Y) ? new Point(System.Math.Sign(spawn.X), 0) : new Point(0, System.Math.Sign(spawn.Y));
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            Play(session, "card_trading_post", side);
            Play(session, "card_bazaar", new Point(2 * side.X, 2 * side.Y));

            var seen = Watch(session, 900);

            Assert.Superset(new HashSet<string> { "MovingToLoad", "MovingToUnload", "Unloading", nameof(AliveState.Dead) }, seen["warrior_caravan"]);
        }

        /// <summary>
        /// The agro totem has no state machine: it stands where its wave spawns, far out of the
        /// towers' range, and keeps the night going until a warrior under a bounty contract on it
        /// walks there and kills it; the mission is won then.
        /// </summary>
        [Fact]
        public void TheAgroTotemStandsUntilAContractedWarriorKillsIt()
        {
            var session = StartCampaignMission("campaign_agro_totem");
            var data = session.Mission.MissionDataManager;
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            Play(session, "card_camp_swordsmen", side);
            while (data.Orx.Count == 0)
            {
                session.Tick(1);
            }

            var totem = Assert.IsType<AgroTotemUnit>(Assert.Single(data.Orx.Values));
            Play(session, "card_contract_lords_will", totem.Location);

            var seen = Watch(session, 120);

            Assert.Superset(new HashSet<string> { nameof(AliveState.Alive), nameof(AliveState.Dead) }, seen["orx_kind_agro_totem"]);
            Assert.Equal("won", session.MissionState);
        }

        /// <summary>
        /// Towers take only targets within their attack range; the totem never comes there, so
        /// left alone it holds the night and the mission.
        /// </summary>
        [Fact]
        public void TheTowersNeverReachTheTotemAndItHoldsTheNight()
        {
            var session = StartCampaignMission("campaign_agro_totem");
            var data = session.Mission.MissionDataManager;
            while (data.Orx.Count == 0)
            {
                session.Tick(1);
            }

            session.Tick(120);

            Assert.Equal(AliveState.Alive, Assert.IsType<AgroTotemUnit>(Assert.Single(data.Orx.Values)).AliveState);
            Assert.All(session.Mission.CastleService.Towers, x => Assert.False(x.HasTargetInAttackRange()));
            Assert.True(session.Mission.DayNightService.IsNight);
            Assert.Equal("running", session.MissionState);
        }

        /// <summary>
        /// Watches the monsters of each monster wonder (their camps are the wonders', not the
        /// mission's) as Watch does the map units.
        /// </summary>
        private static HashSet<string> WatchMonsters(HostSession session, float seconds)
        {
            var monsters = session.Mission.WonderService.Wonders.OfType<IWonderWithMonsterCamp>().SelectMany(x => x.Camp.Units).ToList();
            var seen = new HashSet<string>();
            for (var time = 0f; time < seconds && session.IsMissionRunning; time += HostSession.TickStepSeconds)
            {
                session.Tick(HostSession.TickStepSeconds);
                seen.UnionWith(monsters.Select(HostSession.StateCode));
                seen.UnionWith(monsters.Select(x => x.AliveState.ToString()));
            }

            return seen;
        }

        /// <summary>
        /// A monster wonder, or a lair wonder with its lair building, spawned by a spell puts its
        /// monsters on the map; they chase the castle's warriors within their aggro range, fight
        /// them and die.
        /// </summary>
        [Theory]
        [InlineData("card_spell_spawn_monsters", typeof(MonsterWonder))]
        [InlineData("card_spell_spawn_monsters_lair", typeof(MonstersLairWonder))]
        public void MonstersChaseTheWarriorsNearTheirWonderFightAndDie(string cardCode, System.Type wonderType)
        {
            var session = StartCampaignMission("campaign_monsters");
            var data = session.Mission.MissionDataManager;
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            Play(session, "card_camp_swordsmen", side);
            session.Execute("give " + cardCode);
            session.Execute($"play {data.HandCards.Count - 1}");
            var wonder = Assert.Single(session.Mission.WonderService.Wonders);
            Assert.IsType(wonderType, wonder);
            Assert.Equal(2, ((IWonderWithMonsterCamp)wonder).Camp.Units.Count);

            var seen = WatchMonsters(session, 60);

            Assert.Superset(new HashSet<string> { "ChasingTarget", "Fighting", nameof(AliveState.Dead) }, seen);
        }
    }
}
