using System.Collections.Generic;
using System.IO;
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
        private static HostSession StartFreshMission()
        {
            var session = GameFixture.Session;
            session.EndMission();
            CampaignScope.Start();
            var campaignService = CampaignScope.CampaignService;
            var subFraction = session.GameDataManager.Fractions["medieval"].SubFractions[0].Code;
            campaignService.StartCampaign("campaign_main", "medieval", subFraction, new List<string>(), withForce: true);
            if (campaignService.CrownShop != null)
            {
                campaignService.CrownShopClosedByUser();
            }

            session.Execute("mission start");
            Assert.True(session.IsMissionRunning);
            return session;
        }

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
            Assert.All(castle.CastleParts, x => Assert.Equal(x.Health, x.CurrentHealth));
            Assert.Equal(3, mission.WaveService.WavesToSpawn.Count);
            Assert.Equal(mission.PlayerDeckService.CurrentHandCardCount, data.HandCards.Count);
            Assert.Equal(10, mission.GoldService.CurrentGold);
        }

        [Fact]
        public void TimeBringsNightGoldAndWavesWhoseOrxWalkInAndAreBeatenSoTheMissionIsWon()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            var node = CampaignScope.CampaignService.Campaign.ActiveNode;

            session.Tick(31);
            Assert.True(mission.DayNightService.IsNight);
            Assert.True(mission.GoldService.CurrentGold > 10);
            Assert.Single(mission.WaveService.SpawnedWaves);
            var orx = mission.MissionDataManager.Orx.Values.OfType<BaseUnit>().First();
            var distance = orx.Position.magnitude;
            session.Tick(5);
            Assert.True(orx.Position.magnitude < distance);

            session.Tick(300);
            Assert.Equal("won", session.MissionState);
            Assert.Equal(ActNodeState.Passed, node.State);
        }

        [Fact]
        public void LoseEndsTheMissionAndLeavesItsNodeToPlayAgain()
        {
            var session = StartFreshMission();
            var node = CampaignScope.CampaignService.Campaign.ActiveNode;

            session.Execute("lose");
            Assert.Equal("lost", session.MissionState);
            session.Execute("mission end");
            Assert.Equal(ActNodeState.Active, node.State);

            session.Execute("mission start");
            Assert.True(session.IsMissionRunning);
            Assert.Same(node, CampaignScope.CampaignService.Campaign.ActiveNode);
            session.EndMission();
            Assert.Equal("ended", session.MissionState);
        }

        [Fact]
        public void TickAndLoseNeedARunningMission()
        {
            var output = new StringWriter();
            var session = new HostSession(GameFixture.DataDirectory, GameFixture.NewStorageDirectory(), output);

            session.Execute("tick 5");
            session.Execute("lose");

            Assert.Equal(2, output.ToString().Split('\n').Count(x => x.StartsWith("no running mission")));
        }
    }
}
