using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Boreal camps and their units in a mission of a slav campaign; the camp comes from a
    /// building whose boreal camp plugin runs CreateBorealCampTransaction.
    /// </summary>
    [Collection("GameScopes")]
    public class BorealTests
    {
        private static HostSession StartSlavMission() => GameFixture.StartMission(fraction: "slav", subFraction: "slav_druids");

        private static BaseBorealUnit BuildCamp(HostSession session, string buildingCode)
        {
            var building = session.AddBorealBuilding(buildingCode, session.FindFreeLocation());
            return (BaseBorealUnit) session.Mission.WarriorService.BorealUnits[building.Location];
        }

        [Fact]
        public void ABorealCampBuildingBringsItsUnitThatWaitsAtHomeWithItsDefaultWeapon()
        {
            var session = StartSlavMission();

            var unit = BuildCamp(session, "building_boreal_camp_warrior");
            session.Tick(1);

            Assert.Single(session.Mission.WarriorService.BorealCamps);
            Assert.Equal(AliveState.Alive, unit.AliveState);
            Assert.Equal("DefaultBorealUnitIdleState", unit.CurrentState.GetType().Name);
            Assert.Equal("boreal_weapon_club", unit.WeaponCode);
            Assert.Equal(60, unit.CurrentHealth);
        }

        [Fact]
        public void SoulsRaiseTheLevelAndBuyTheShopsWeapon()
        {
            var session = StartSlavMission();
            var unit = BuildCamp(session, "building_boreal_camp_warrior");
            session.AddBorealBuilding("building_boreal_shop", session.FindFreeLocation());
            session.Tick(3);

            unit.CollectBounty(5);
            Assert.Equal(5, unit.CollectedSouls);
            Assert.Equal(70, unit.Health);
            session.Tick(30);

            // The axe (3) and then the potion (1) are bought out of the 5 souls.
            Assert.Equal("boreal_weapon_axe", unit.WeaponCode);
            Assert.Single(unit.EquippedHealPotions);
            Assert.Equal(1, unit.CollectedSouls);
        }
    
        [Fact]
        public void AKilledUnitComesBackWhenAWaveIsDefeated()
        {
            var session = StartSlavMission();
            var unit = BuildCamp(session, "building_boreal_camp_warrior");
            session.Tick(1);

            unit.Kill();
            session.Tick(1);
            Assert.NotEqual(AliveState.Alive, unit.AliveState);

            var waves = session.Mission.WaveService;
            while (session.IsMissionRunning && unit.AliveState != AliveState.Alive)
            {
                session.Tick(HostSession.TickStepSeconds);
            }

            Assert.Equal(AliveState.Alive, unit.AliveState);
            Assert.NotEmpty(waves.SpawnedWaves);
            Assert.Equal(unit.Health, unit.CurrentHealth);
        }
    }
}
