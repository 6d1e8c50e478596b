using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions.Cards;
using Orx.Host;
using Xunit;
using Xunit.Abstractions;

namespace Orx.Core.Tests
{
    [Collection("GameScopes")]
    public class UnitTests3 : System.IDisposable
    {
        private readonly ITestOutputHelper _out;
        public UnitTests3(ITestOutputHelper o) => _out = o;

        public void Dispose()
        {
            GameFixture.Session.EndMission();
            if (CampaignScope.CampaignService?.Campaign != null)
            {
                CampaignScope.CampaignService.AbandonRun();
            }

            CampaignScope.End();
        }

        private static HostSession StartCampaignMission(string campaignCode)
        {
            var session = GameFixture.Session;
            session.EndMission();
            CampaignScope.Start();
            var campaignService = CampaignScope.CampaignService;
            var subFraction = session.GameDataManager.Fractions["medieval"].SubFractions[0].Code;
            campaignService.StartCampaign(campaignCode, "medieval", subFraction, new List<string>(), withForce: true);
            if (campaignService.CrownShop != null)
            {
                campaignService.CrownShopClosedByUser();
            }

            session.Execute("mission start");
            Assert.True(session.IsMissionRunning);
            return session;
        }

        private static Dictionary<string, HashSet<string>> Watch(HostSession session, float seconds)
        {
            var units = new HashSet<IUnit>();
            var seen = new Dictionary<string, HashSet<string>>();
            for (var time = 0f; time < seconds && session.IsMissionRunning; time += HostSession.TickStepSeconds)
            {
                session.Tick(HostSession.TickStepSeconds);
                units.UnionWith(session.MapUnits());
                foreach (var unit in units)
                {
                    if (!seen.TryGetValue(unit.Data.Code, out var states))
                    {
                        seen[unit.Data.Code] = states = new HashSet<string>();
                    }

                    states.Add(HostSession.StateCode(unit));
                    states.Add(unit.AliveState.ToString());
                }
            }

            return seen;
        }

        private static void Play(HostSession session, string cardCode, Point at)
        {
            var data = session.Mission.MissionDataManager;
            session.Execute("give " + cardCode);
            var index = data.HandCards.Count - 1;
            var card = data.MissionCards[data.HandCards[index]];
            while (session.Mission.GoldService.CurrentGold < card.PlayPrice.GoldPrice)
            {
                session.Tick(1);
            }

            session.Execute($"play {index} {at.X} {at.Y}");
        }

        private static Point FreeSide(HostSession session)
        {
            var data = session.Mission.MissionDataManager;
            return new[] { new Point(0, -1), new Point(0, 1), new Point(1, 0), new Point(-1, 0) }
                .First(x => Enumerable.Range(2, 2).All(i => new Point(i * x.X, i * x.Y).GetBorders().All(b => !data.Borders.ContainsKey(b))));
        }

        [Fact]
        public void Probe()
        {
            var session = StartCampaignMission("campaign_agro_totem");
            session.Tick(20);
            var totem = session.Mission.MissionDataManager.Orx.Values.OfType<BaseUnit>().Single();
            var obs = (Orx.Core.Domain.Messengers.ITargetObserver)typeof(BaseUnit).GetField("_targetObserver", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(totem);
            _out.WriteLine($"totem pos {totem.Position} aim {totem.AimPosition} taunt {totem.IsTaunt} onPlayer {totem.IsOnPlayerSide} exists {obs.TargetExists(totem)} inv {totem.IsInvisible} tags {string.Join(",", totem.Tags ?? new string[0])}");
            foreach (var t in session.Mission.CastleService.Towers)
            {
                var near = obs.GetBestNearestTarget(t, 100, t.Position, false, out var d);
                _out.WriteLine($"tower pos {t.Position} range {t.AttackRange} near {near} d {d} tags {string.Join(",", t.TargetTags ?? new string[0])}");
            }
        }

        /// <summary>
        /// A bazaar built beside a trading post sends its caravan out: it walks to the post to
        /// load, back to the bazaar to unload, and the passing orx kill it.
        /// </summary>
        [Fact]
        public void TheCaravanShuttlesBetweenTheTradingPostAndTheBazaarAndIsKilled()
        {
            var session = StartCampaignMission("campaign_main");
            var side = FreeSide(session);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", new Point(2 * side.X, 2 * side.Y));
            Play(session, "card_trading_post", side);
            Play(session, "card_bazaar", new Point(2 * side.X, 2 * side.Y));

            var seen = Watch(session, 300);

            Assert.Superset(new HashSet<string> { "MovingToLoad", "MovingToUnload", "Unloading", nameof(AliveState.Dead) }, seen["warrior_caravan"]);
        }
    }
}
