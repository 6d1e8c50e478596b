using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Units;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Boreal units whose unit type picks the rogue, the archer and the mage target scans.
    /// </summary>
    [Collection("GameScopes")]
    public class BorealTests3
    {
        [Theory]
        [InlineData("tile_boreal_camp_rogue", "BorealRogueUnit")]
        [InlineData("tile_boreal_camp_archer", "BorealArcherUnit")]
        [InlineData("tile_boreal_camp_mage", "BorealMageUnit")]
        public void TheCampsUnitFindsAnOrxAndFightsIt(string tileCode, string unitClass)
        {
            var session = GameFixture.StartMission(GameFixture.BoardCampaign, fraction: "slav", subFraction: "slav_druids");
            var unit = GameFixture.PlayBorealCamp(session, tileCode);
            session.Tick(1);
            session.Execute($"play {GameFixture.Give(session, "card_spell_call_wave")}");

            var states = new List<string>();
            for (var i = 0; i < 2000 && session.IsMissionRunning && !states.Any(x => x.Contains("Fighting")); i++)
            {
                session.Tick(HostSession.TickStepSeconds);
                states.Add(unit.CurrentState.GetType().Name);
            }

            Assert.Equal(unitClass, unit.GetType().Name);
            Assert.Equal(TargetType.Attack, unit.TargetType);
            Assert.Contains(unit.Target, session.Mission.MissionDataManager.Orx.Values);
            Assert.Contains(states, x => x.Contains("Fighting"));
        }
    }
}
