using System.Collections.Generic;
using System.IO;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Environments;
using Orx.Host;
using Xunit;
using Xunit.Abstractions;

namespace Orx.Core.Tests
{
    [Collection("GameScopes")]
    public class CardTests
    {
        private readonly ITestOutputHelper _log;
        public CardTests(ITestOutputHelper log) => _log = log;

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
        public void Debug()
        {
            var s = StartFreshMission();
            var d = s.Mission.MissionDataManager;
            _log.WriteLine("tiles " + string.Join(";", d.Tiles.Keys.Select(x => $"{x.X},{x.Y}")));
            _log.WriteLine("avail " + string.Join(";", d.AvailableLocations.Select(x => $"{x.X},{x.Y}")));
            _log.WriteLine("reserved " + string.Join(";", d.ReservedLocations.Keys.Select(x => $"{x.X},{x.Y}")));
            _log.WriteLine("borders " + string.Join(";", d.Borders.Select(x => $"{x.Key}={x.Value}")));
        }
    }
}
