/*
 * Follows a mission through its life on shipped campaigns. The tests cover what mission start
 * builds and deals, and how ticking brings night, gold and waves until the mission is won and its
 * statistics and rewards go back to the campaign. They also cover a siege campaign whose castle
 * falls so the mission is lost, how ending a mission disposes its services and units, and how a
 * lost mission leaves its node open to be played again. Each test starts with StartFreshMission,
 * which ends any running mission and starts a new run. Most steps go through the host's commands
 * and ticks rather than through services.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// A mission from the campaign's first mission node: start, time, the end. Each test starts a
    /// new run of the shipped campaign, so it does not depend on what the others left.
    /// </summary>
    [Collection("GameScopes")]
    public class MissionTests
    {
        /// <summary>
        /// Defaults to the main campaign, whose first node is the meadow mission.
        /// </summary>
        private static HostSession StartFreshMission(string campaignCode = "campaign_main") => GameFixture.StartMission(campaignCode);

        [Fact]
        public void MissionStartBuildsTheWorldFromTheMapAndDealsTheHand()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            var data = mission.MissionDataManager;

            Assert.Equal(ActNodeType.Mission, CampaignScope.CampaignService.Campaign.ActiveNode.Type);
            Assert.Equal("mission_meadow", data.Mission.Code);
            Assert.NotEmpty(data.Tiles);
            Assert.NotEmpty(mission.SoilService.Soils);
            Assert.NotEmpty(mission.VillageService.Villages);
            var castle = Assert.Single(mission.CastleService.Castles.Values);
            // Every castle part starts at full health.
            Assert.All(castle.CastleParts, x => Assert.Equal(x.Health, x.CurrentHealth));
            // The meadow mission queues three waves.
            Assert.Equal(3, mission.WaveService.WavesToSpawn.Count);
            // The dealt hand fills to the deck service's current hand size.
            Assert.Equal(mission.PlayerDeckService.CurrentHandCardCount, data.HandCards.Count);
            // The mission starts with 10 gold.
            Assert.Equal(10, mission.GoldService.CurrentGold);
        }

        [Fact]
        public void TimeBringsNightGoldAndWavesWhoseOrxWalkInAndAreBeatenSoTheMissionIsWon()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            var campaign = CampaignScope.CampaignService.Campaign;
            var node = campaign.ActiveNode;
            var crowns = campaign.CrownsCount;

            // After 31 seconds it is night, gold has grown past the starting 10, and exactly one
            // wave has spawned.
            session.Tick(31);
            Assert.True(mission.DayNightService.IsNight);
            Assert.True(mission.GoldService.CurrentGold > 10);
            Assert.Single(mission.WaveService.SpawnedWaves);
            var orx = mission.MissionDataManager.Orx.Values.OfType<BaseUnit>().First();
            // Distance from the origin; five seconds later it must have shrunk, so the orx is
            // walking in.
            var distance = orx.Position.magnitude;
            session.Tick(5);
            Assert.True(orx.Position.magnitude < distance);

            // 300 more seconds let the remaining waves arrive and be beaten.
            session.Tick(300);
            Assert.Equal("won", session.MissionState);
            Assert.Equal(ActNodeState.Passed, node.State);
            // The mission's statistic and rewards went back to the campaign.
            var statistic = mission.MissionStatisticService.GetMissionStatistic();
            Assert.True(statistic.OrxKilled > 0);
            Assert.Equal(statistic.OrxKilled, campaign.Statistic.OrxKilled);
            Assert.Equal(statistic.NightsEncountered, campaign.Statistic.NightsEncountered);
            Assert.Single(campaign.Statistic.MissionRanks);
            // Winning adds one crown to the campaign.
            Assert.Equal(crowns + 1, campaign.CrownsCount);
            Assert.NotEmpty(campaign.Rewards);
        }

        [Fact]
        public void IronOrxBreakTheCastleSoTheMissionIsLost()
        {
            var session = StartFreshMission("campaign_siege");
            var mission = session.Mission;
            var node = CampaignScope.CampaignService.Campaign.ActiveNode;
            Assert.Equal("mission_siege", mission.MissionDataManager.Mission.Code);

            // 120 seconds with no player action.
            session.Tick(120);

            // No ForceLose: the mission service heard the castle fall, with its towers.
            Assert.Equal("lost", session.MissionState);
            // Every castle part ends at zero health and every tower is dead.
            Assert.All(mission.MissionDataManager.CastleParts.Values, x => Assert.Equal(0, x.CurrentHealth));
            Assert.All(mission.CastleService.Towers, x => Assert.Equal(AliveState.Dead, x.AliveState));
            // A lost mission leaves its node active.
            Assert.Equal(ActNodeState.Active, node.State);
        }

        [Fact]
        public void MissionEndDisposesTheServicesItKeepsAndTheirUnits()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            // 40 seconds let a wave spawn, so orx exist to be disposed.
            session.Tick(40);
            // The orx are listed before the end, as ending the mission empties the dictionary.
            var orx = mission.MissionDataManager.Orx.Values.Cast<BaseEntity>().ToList();
            Assert.NotEmpty(orx);

            session.Execute("mission end");

            Assert.Equal("ended", session.MissionState);
            // Some services are cast to BaseEntity to fit the array; each must be disposing after
            // the end.
            Assert.All(new BaseEntity[] { mission.WarriorService, mission.OrxService, (BaseEntity)mission.VillageService,
                mission.FogService, mission.DayNightService, (BaseEntity)mission.BorealShopService }, x => Assert.True(x.IsDisposing));
            Assert.All(orx, x => Assert.True(x.IsDisposing));
            Assert.Empty(mission.MissionDataManager.Orx);
        }

        [Fact]
        public void LoseEndsTheMissionAndLeavesItsNodeToPlayAgain()
        {
            var session = StartFreshMission();
            var node = CampaignScope.CampaignService.Campaign.ActiveNode;

            // The lose command ends the mission as lost without passing its node.
            session.Execute("lose");
            Assert.Equal("lost", session.MissionState);
            session.Execute("mission end");
            Assert.Equal(ActNodeState.Active, node.State);

            // Starting again reopens the same node.
            session.Execute("mission start");
            Assert.True(session.IsMissionRunning);
            Assert.Same(node, CampaignScope.CampaignService.Campaign.ActiveNode);
            // Leaves no mission running for the next test.
            session.EndMission();
            Assert.Equal("ended", session.MissionState);
        }
    }
}
