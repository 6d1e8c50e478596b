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
    /// Boreal units whose unit type picks the rogue and the archer target scans.
    /// </summary>
    [Collection("GameScopes")]
    public class BorealTests3
    {
        [Theory]
        [InlineData("building_boreal_camp_rogue", "BorealRogueUnit")]
        [InlineData("building_boreal_camp_archer", "BorealArcherUnit")]
        public void TheCampsUnitFindsAnOrxAndFightsIt(string buildingCode, string unitClass)
        {
            var session = GameFixture.StartMission(GameFixture.BoardCampaign, fraction: "slav", subFraction: "slav_druids");
            var building = session.AddBorealBuilding(buildingCode, session.FindFreeLocation());
            var unit = (BaseBorealUnit)session.Mission.WarriorService.BorealUnits[building.Location];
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
