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
    /// The bosses Wizdomiac and Final run their state machines in a ticking mission.
    /// </summary>
    [Collection("GameScopes")]
    public class FinalAndWizdomiacBossTests : System.IDisposable
    {
        public void Dispose() => GameFixture.EndRun();

        private static HostSession StartCampaignMission(string campaignCode) => GameFixture.StartMission(campaignCode);

        private static Dictionary<string, HashSet<string>> Watch(HostSession session, float seconds) => GameFixture.Watch(session, seconds);

        /// <summary>
        /// The final boss wakes with the first wave into its castle (cursing at night), leaves it
        /// with the next wave and, once the view has played the phase change, can be hit.
        /// </summary>
        [Fact]
        public void TheFinalBossLeavesItsCastleAndIsBeaten()
        {
            var session = StartCampaignMission("campaign_boss_final");
            var cards = session.Mission.MissionDataManager.MissionCards.Count;

            var seen = Watch(session, 600);

            Assert.Superset(new HashSet<string> { "Sleeping", "SittingInCastle", "Aggression", nameof(AliveState.Dead) }, seen["orx_kind_boss_final"]);
            // Its curse put gate cards into the deck.
            Assert.True(session.Mission.MissionDataManager.MissionCards.Count > cards);
            Assert.Equal("won", session.MissionState);
        }

        /// <summary>
        /// Wizdomiac casts (each cast summons a mini trojan), jumps after each cast and, as it
        /// loses half its health per stage, dies in its second stage.
        /// </summary>
        [Fact]
        public void WizdomiacSummonsJumpsAndIsBeaten()
        {
            var session = StartCampaignMission("campaign_boss_wizdomiac");

            var seen = Watch(session, 900);

            Assert.Superset(new HashSet<string> { "Sleeping", "Preparing", "Casting", "Jumping", nameof(AliveState.Dead) }, seen["orx_kind_boss_wizdomiac"]);
            Assert.Contains("orx_kind_trojan_mini", seen.Keys);
            Assert.Equal("won", session.MissionState);
        }
    }
}
