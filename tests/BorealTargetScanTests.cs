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
    public class BorealTargetScanTests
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

            // Waits for a tick that ends with the unit fighting an orx still on the map: the orx it
            // first fights can fall (to its blow or a tower's) on the very tick it starts.
            var states = new List<string>();
            var data = session.Mission.MissionDataManager;
            for (var i = 0; i < 2000 && session.IsMissionRunning &&
                            !(unit.CurrentState.GetType().Name.Contains("Fighting") && data.Orx.Values.Contains(unit.Target)); i++)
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
