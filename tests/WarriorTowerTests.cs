using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Warriors of each behaviour, set on the road by camp cards, and towers set on the castle by
    /// tower cards, run their state machines in a ticking mission of the shipped campaign.
    /// </summary>
    [Collection("GameScopes")]
    public class WarriorTowerTests
    {
        private static HostSession StartFreshMission() => GameFixture.StartMission();

        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static Point PlayGate(HostSession session, string tileCard = "tile_castle_gate") => GameFixture.PlayGate(session, tileCard);

        /// <summary>
        /// The orx of the first waves reach the camp on the road beyond the gate on the side they
        /// come from: its warriors take up their fighting state, fall (dead, or waiting to
        /// resurrect), and come back alive, restored by their TimeToRestore or resurrected by their
        /// ResurrectionChance. The warriors that do not chase taunt the orx.
        /// </summary>
        [Theory]
        [InlineData("card_camp_militia", "Fighting", nameof(AliveState.Dead))]
        [InlineData("card_camp_crossbowmen", "Fighting", nameof(AliveState.WaitingToResurrect))]
        [InlineData("card_camp_sentries", "Idle", nameof(AliveState.Dead))]
        public void EachWarriorBehaviourFightsFallsAndComesBack(string campCard, string fightingState, string downState)
        {
            var seen = new HashSet<string>();
            var back = WatchCamp(campCard, downState, seen);

            Assert.Contains(fightingState, seen);
            Assert.Contains(downState, seen);
            Assert.True(back);
        }

        /// <summary>
        /// Plays the camp card on a road beyond the gate, on the side of the first wave's spawn, of
        /// a fresh mission on the quiet board and ticks until one of its warriors comes back from
        /// the down state; gathers the state codes on the way.
        /// </summary>
        private static bool WatchCamp(string campCard, string downState, HashSet<string> seen)
        {
            var session = GameFixture.StartMission(GameFixture.BoardCampaign);
            var spawn = session.Mission.WaveService.WavesToSpawn.Peek().Parts[0].Location;
            var gate = System.Math.Abs(spawn.X) > System.Math.Abs(spawn.Y) ? new Point(System.Math.Sign(spawn.X), 0) : new Point(0, System.Math.Sign(spawn.Y));
            session.Execute($"play {Give(session, "tile_castle_gate")} {gate.X} {gate.Y}");
            Assert.True(session.Mission.MissionDataManager.Tiles.ContainsKey(gate));
            var road = new Point(2 * gate.X, 2 * gate.Y);
            session.Execute($"play {Give(session, "tile_field_road")} {road.X} {road.Y}");
            session.Execute($"play {Give(session, campCard)} {road.X} {road.Y}");
            var camp = Assert.Single(session.Mission.MissionDataManager.Camps.Values);
            var units = camp.Units.ToList();
            Assert.NotEmpty(units);

            var fallen = new HashSet<IUnit>();
            for (var time = 0f; time < 600 && session.IsMissionRunning; time += HostSession.TickStepSeconds)
            {
                session.Tick(HostSession.TickStepSeconds);
                foreach (var unit in units)
                {
                    seen.Add(HostSession.StateCode(unit));
                    if (unit.AliveState.ToString() == downState)
                    {
                        fallen.Add(unit);
                    }
                    else if (fallen.Contains(unit) && unit.AliveState == AliveState.Alive)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A ray tower set on the castle by its card idles till the orx come, emits its ray at
        /// them with damage growing per strike up to its RayDamageGrowFlatMax (6), and cools down,
        /// its damage back to the base, once they are gone.
        /// </summary>
        [Fact]
        public void ARayTowerEmitsItsRayAtTheOrxAndCoolsDown()
        {
            var session = StartFreshMission();
            GameFixture.Play(session, "card_tower_ray");
            var tower = Assert.Single(session.Mission.CastleService.Towers, x => x.BuildingModel.Code == "tower_ray");

            var strikes = 0;
            tower.OnStrike += (_, _) => strikes++;
            var maxIncrease = 0;
            for (var time = 0f; time < 600 && (maxIncrease == 0 || tower.GetIncreasedDamageAmount() > 0) && session.IsMissionRunning; time += HostSession.TickStepSeconds)
            {
                session.Tick(HostSession.TickStepSeconds);
                maxIncrease = System.Math.Max(maxIncrease, tower.GetIncreasedDamageAmount());
            }

            Assert.True(strikes > 0);
            Assert.Equal(6, maxIncrease);
            Assert.Equal(0, tower.GetIncreasedDamageAmount());
        }

        /// <summary>
        /// A voidwalker bastion laid beside the start castle closes a castle of its own and blocks
        /// the attack of that castle's towers: they turn deactivated, the start castle's stay idle.
        /// </summary>
        [Fact]
        public void AVoidwalkerBastionDeactivatesItsCastlesTowers()
        {
            var session = StartFreshMission();
            var start = session.Mission.CastleService.Towers.ToList();

            var side = PlayGate(session, "tile_castle_voidwalker");
            session.Tick(1);

            var castle = session.Mission.CastleService.Castles.Values.Single(x => x.Locations.Contains(side));
            Assert.Equal(AttackBlockerType.Voidwalker, castle.AttackBlockerType);
            Assert.All(castle.Towers, x => Assert.True(x.IsAttackBlocked));
            Assert.All(start, x => Assert.False(x.IsAttackBlocked));
        }

        /// <summary>
        /// A frail tower on the castle taunts the orx and falls to them (its state turns dead),
        /// and the castle restores it when the wave is beaten. It is set, as its card sets a tower,
        /// on the start castle's tower nearest the first wave's spawn on the quiet board.
        /// </summary>
        [Fact]
        public void AFrailTowerFallsToTheOrxAndIsRestored()
        {
            var session = GameFixture.StartMission(GameFixture.BoardCampaign);
            var spawn = session.Mission.WaveService.WavesToSpawn.Peek().Parts[0].Location;
            var tower = session.Mission.CastleService.Towers
                .OrderBy(x => System.Math.Pow(x.Position.x - spawn.X, 2) + System.Math.Pow(x.Position.y - spawn.Y, 2)).First();
            tower.ChangeModel(session.GameDataManager.Towers.GetItem("tower_palisade"));

            var fell = false;
            for (var time = 0f; time < 600 && session.IsMissionRunning; time += HostSession.TickStepSeconds)
            {
                session.Tick(HostSession.TickStepSeconds);
                fell |= tower.AliveState == AliveState.Dead;
                if (fell && tower.AliveState == AliveState.Alive)
                {
                    break;
                }
            }

            Assert.True(fell);
            Assert.Equal(AliveState.Alive, tower.AliveState);
            Assert.Equal(tower.Health, tower.CurrentHealth);
        }
    }
}
