/*
 * Plays the warrior boreal camp tile in a slav druids mission of the board campaign through the
 * shared GameFixture helpers, then checks what one second of ticks leaves: a single camp building
 * at the unit's camp, the unit alive and idle with its club, and its link to the played card. A
 * second test calls a wave, plays a contract card on an orx and ticks until the unit signs on to
 * that contract.
 */
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Interfaces;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Boreal camps set by a played card in a slav mission of the board campaign.
    /// </summary>
    [Collection("GameScopes")]
    public class BorealCampCardTests
    {
        private static HostSession StartSlavMission() =>
            GameFixture.StartMission(GameFixture.BoardCampaign, fraction: "slav", subFraction: "slav_druids");

        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static BaseBorealUnit PlayBorealCamp(HostSession session) => GameFixture.PlayBorealCamp(session, "tile_boreal_camp_warrior");

        [Fact]
        public void ABorealCampCardBuildsTheCampThatBringsItsUnitWaitingAtHomeWithItsDefaultWeapon()
        {
            var session = StartSlavMission();

            var unit = PlayBorealCamp(session);
            session.Tick(1);

            var building = Assert.Single(session.Mission.MissionDataManager.Buildings.Values, x => x.Location == unit.Camp.Location);
            Assert.Equal("building_boreal_camp_warrior", ((IBuildingModel<string>)building.BuildingModel).Code);
            Assert.Single(session.Mission.WarriorService.BorealCamps);
            Assert.Equal(AliveState.Alive, unit.AliveState);
            Assert.Equal("DefaultBorealUnitIdleState", unit.CurrentState.GetType().Name);
            Assert.Equal("boreal_weapon_club", unit.WeaponCode);
            Assert.Equal(60, unit.CurrentHealth);
            // The unit is the played card's: its experience, souls and weapon go back to that card.
            Assert.Equal(session.Mission.MissionDataManager.MissionCards.Values.Single(x => x.CardData.Code == "tile_boreal_camp_warrior").Id, unit.ConnectedCardId);
        }

        [Fact]
        public void ABorealUnitTakesTheContractOnAnOrxSquad()
        {
            var session = StartSlavMission();
            var unit = PlayBorealCamp(session);
            session.Tick(1);
            session.Execute($"play {Give(session, "card_spell_call_wave")}");
            var orx = session.Mission.MissionDataManager.Orx.Values.OfType<IContractTarget>().First();
            var index = Give(session, "card_contract_lords_will");
            var data = session.Mission.MissionDataManager;
            // The play command names its target by position in the list TargetsAt gives for this
            // card at the orx's cell, so the orx's index in that list is passed after on.
            var on = session.TargetsAt(data.MissionCards[data.HandCards[index]], orx.Location).IndexOf((IDomainEntity)orx);
            session.Execute($"play {index} {orx.Location.X} {orx.Location.Y} on {on}");
            var contract = orx.GetContract();
            Assert.NotNull(contract);
            // Runs at most 600 steps of TickStepSeconds and also stops if the mission ends, so a
            // unit that never joins fails on the Assert.Same below instead of ticking on.
            for (var i = 0; i < 600 && session.IsMissionRunning && unit.Contract == null; i++)
            {
                session.Tick(HostSession.TickStepSeconds);
            }

            Assert.Same(contract, unit.Contract);
            Assert.Contains(unit, contract.Participants);
            // After the unit has taken its place, one slot is still open in this contract.
            Assert.Equal(1, contract.FreeParticipantSlots);
        }
    }
}
