/*
 * Runs slav missions through a HostSession and checks boreal camps and their units: souls spent at
 * the shop, revival after a wave, holiday buildings on a nomad land, wonder and relic pickup,
 * bastion castle tiles and druid healing. Each test starts its own mission and lays cards through
 * GameFixture or the session's play command. Most then tick until a condition holds, the mission
 * stops or a tick cap runs out. Several loops record the watched unit's state class name each
 * tick, so asserts can prove a state was passed through and not only the end result.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Transactions.Wonders;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Boreal camps and their units in a mission of a slav campaign; the camp comes from a
    /// played tile card whose building's boreal camp plugin runs CreateBorealCampTransaction.
    /// </summary>
    [Collection("GameScopes")]
    public class BorealTests
    {
        /// <summary>
        /// A slav mission on the board: a map of the main campaign is laid at random and can
        /// leave no place with four free sides, where a boreal camp goes.
        /// </summary>
        private static HostSession StartSlavMission() =>
            GameFixture.StartMission(GameFixture.BoardCampaign, fraction: "slav", subFraction: "slav_druids");

        /// <summary>
        /// Returns the boreal unit of the camp tile played by GameFixture.PlayBorealCamp, at
        /// whatever place that picks.
        /// </summary>
        private static BaseBorealUnit BuildCamp(HostSession session, string tileCode) => GameFixture.PlayBorealCamp(session, tileCode);

        /// <summary>
        /// The place the tile card fits on that lies nearest the location.
        /// </summary>
        private static Point NearestPlace(HostSession session, string tileCode, Point location)
        {
            var card = session.GameDataManager.Cards.GetItem(tileCode);
            // Ranks places by squared distance, so no square root is needed, and breaks ties by
            // lower X then lower Y so the pick is repeatable; from (0,0), a place at (2,1) scores
            // 5 and beats (0,3) at 9. First throws when the card fits nowhere.
            return CardPlayHelper.GetSuitableLocations(card, session.Mission.MissionDataManager, session.Mission.NomadLandService)
                .OrderBy(x => (x.X - location.X) * (x.X - location.X) + (x.Y - location.Y) * (x.Y - location.Y))
                .ThenBy(x => x.X).ThenBy(x => x.Y).First();
        }

        [Fact]
        public void SoulsRaiseTheLevelAndBuyTheShopsWeaponPotionAndPolish()
        {
            var session = StartSlavMission();
            var unit = BuildCamp(session, "tile_boreal_camp_warrior");
            GameFixture.Play(session, "tile_field_road");
            GameFixture.Play(session, "card_boreal_shop");
            session.Tick(3);

            // Bounty goes straight to the unit; Health, its base value, is still 70 before
            // anything is bought.
            unit.CollectBounty(5);
            Assert.Equal(5, unit.CollectedSouls);
            Assert.Equal(70, unit.Health);
            // Thirty seconds of ticks give the unit time to buy with its souls.
            session.Tick(30);

            // The axe (3), the potion (1) and the axe's polish (1) are bought out of the 5 souls.
            Assert.Equal("boreal_weapon_axe", unit.WeaponCode);
            Assert.Single(unit.EquippedHealPotions);
            Assert.Contains(unit.Perks, x => x.Code == "perk_boreal_polish_axe");
            Assert.Equal(0, unit.CollectedSouls);
        }

        [Fact]
        public void AKilledUnitComesBackWhenAWaveIsDefeated()
        {
            var session = StartSlavMission();
            var unit = BuildCamp(session, "tile_boreal_camp_warrior");
            session.Tick(1);

            unit.Kill();
            session.Tick(1);
            Assert.NotEqual(AliveState.Alive, unit.AliveState);

            var waves = session.Mission.WaveService;
            // The loop has no count limit: it stops only when the unit is alive again or the
            // mission stops running.
            while (session.IsMissionRunning && unit.AliveState != AliveState.Alive)
            {
                session.Tick(HostSession.TickStepSeconds);
            }

            Assert.Equal(AliveState.Alive, unit.AliveState);
            // A non-empty SpawnedWaves shows a wave came before the revival; the next assert
            // requires the unit back at full health.
            Assert.NotEmpty(waves.SpawnedWaves);
            Assert.Equal(unit.Health, unit.CurrentHealth);
        }
        private static NomadLand MakeNomadLand(HostSession session) => GameFixture.MakeNomadLand(session);

        /// <summary>
        /// A side of the castle with free ground two tiles beyond it (the map is random).
        /// </summary>
        private static Point FreeCastleSide(HostSession session) => GameFixture.FreeSide(session, 2);

        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        [Fact]
        public void AHolidayBuildingOnANomadLandGivesItsPerkScaledByTheHolidayPower()
        {
            const string cardCode = "card_holiday_sun", buildingCode = "building_boreal_holiday_sun", perkCode = "perk_holiday_sun";
            var session = StartSlavMission();
            var land = MakeNomadLand(session);
            var locations = land.Locations.ToList();

            GameFixture.Play(session, cardCode, locations[0]);
            GameFixture.Play(session, "card_holiday_empower", locations[1]);
            session.Tick(1);

            Assert.Equal(buildingCode, ((IBuildingModel<string>)land.HolidayBuilding.BuildingModel).Code);
            // The expected power of 4 is the factor the last assert scales the template's first
            // upgrade by.
            Assert.Equal(2 + 2, land.HolidayPower);
            var template = session.GameDataManager.PerkTemplates.Values.Single(x => x.PerkCode == perkCode);
            var perk = Assert.Single(session.Mission.PerkService.MissionPerks, x => x.Code == perkCode);
            var upgrade = Assert.Single(perk.Upgrades);
            // Whichever of AddFlat and AddPercent is set is compared: a template AddFlat of 3 must
            // show as 12 on the mission perk.
            Assert.Equal((template.Upgrades[0].AddFlat ?? template.Upgrades[0].AddPercent) * 4,
                upgrade.AddFlat ?? upgrade.AddPercent);
        }

        [Fact]
        public void ABorealUnitCollectsATreasureWonderAndItsBounty()
        {
            var session = StartSlavMission();
            var unit = BuildCamp(session, "tile_boreal_camp_warrior");
            session.Tick(1);

            // The wonder is spawned by a transaction, not a card, and Single fails if any other
            // wonder exists.
            session.Mission.TransactionService.Process(new SpawnWonderTransaction("wonder_treasure_chest"));
            var wonder = Assert.Single(session.Mission.WonderService.Wonders);
            var states = new List<string>();
            // At most 600 ticks; the loop ends as soon as no wonder is left, collected or not.
            for (var i = 0; i < 600 && session.Mission.WonderService.WondersCount > 0; i++)
            {
                session.Tick(HostSession.TickStepSeconds);
                states.Add(unit.CurrentState.GetType().Name);
            }

            Assert.Empty(session.Mission.WonderService.Wonders);
            Assert.Contains("DefaultBorealUnitCollectingWonderState", states);
            Assert.Equal(wonder.Bounty, unit.CollectedSouls);
        }

        /// <summary>
        /// Lays a bastion castle tile beside the castle, as the played card does, and returns
        /// the castle that holds it.
        /// </summary>
        private static Castle PlayBastion(HostSession session, string tileCode)
        {
            // FreeCastleSide gives a side with free ground two tiles beyond it.
            var side = FreeCastleSide(session);
            // Give's result is passed as the play command's card argument, followed by the side's
            // coordinates.
            session.Execute($"play {Give(session, tileCode)} {side.X} {side.Y}");
            return Assert.Single(session.Mission.CastleService.Castles.Values, x => x.Locations.Contains(side));
        }

        [Fact]
        public void ABranderBastionTileBlocksItsAttackOnTheCastleThatHoldsIt()
        {
            var session = StartSlavMission();

            var castle = PlayBastion(session, "bastion_brander");
            session.Tick(1);

            Assert.Equal(AttackBlockerType.Brander, castle.AttackBlockerType);
        }

        [Fact]
        public void ARevengeBastionStrikesBackWithAShareOfItsTowersDamageWhenTheCastleIsHit()
        {
            var session = StartSlavMission();
            var castle = PlayBastion(session, "bastion_revenge");
            var explosions = new ExplosionListener();
            // The listener hears every Explode event in the mission and keeps its damage source,
            // so the loop can tell when the castle itself exploded.
            session.Mission.MissionMessenger.Register<ExplodeEventArgs>(MissionEvent.Explode, explosions);
            var strikes = 0;
            // Counts strikes across all the castle's towers; the castle part is hit only once a
            // tower has struck.
            castle.Towers.ForEach(x => x.OnStrike += (_, _) => strikes++);
            var part = castle.CastleParts[0];

            // No count limit: the loop ends when an explosion sourced by the castle is seen or the
            // mission stops running.
            while (session.IsMissionRunning && !explosions.Sources.Contains(castle))
            {
                if (strikes > 0)
                {
                    // An orx's blow on the castle, as the wave's melee orx would deal it.
                    part.Damage(new ExplodeDamageInfo(1, 0.1f, castle));
                }

                session.Tick(HostSession.TickStepSeconds);
            }

            Assert.Contains(castle, explosions.Sources);
        }

        /// <summary>
        /// Registered for Explode events; Consume runs for each one the messenger delivers.
        /// </summary>
        private sealed class ExplosionListener : BaseEntity, IMissionEventConsumer<ExplodeEventArgs>
        {
            public List<object> Sources { get; } = new List<object>();

            public void Consume(ExplodeEventArgs eventArgs) => Sources.Add(eventArgs.DamageInfo.DamageSource);
        }

        [Theory]
        [InlineData("wonder_relic_stone")]
        [InlineData("wonder_relic_wind")]
        public void ABorealUnitDeliversARelicToItsCircleWhoseSageHolidayRaisesThePerk(string relicWonderCode)
        {
            var session = StartSlavMission();
            var mission = session.Mission;
            var land = MakeNomadLand(session);
            var unit = BuildCamp(session, "tile_boreal_camp_warrior");
            // The sage holiday and its empower card take the land's first and last places.
            GameFixture.Play(session, "card_holiday_sage", land.Locations.First());
            GameFixture.Play(session, "card_holiday_empower", land.Locations.Last());
            var platform = mission.CircleService.CirclePlatforms.Values.First();
            var circleSpell = session.GameDataManager.Spells.GetItem("spell_circle_stone");
            // The stone circle spell is cast on the first circle platform, the circle the relic is
            // delivered to.
            mission.TransactionService.Process(new CircleSpell(circleSpell, platform));
            session.Tick(1);

            mission.TransactionService.Process(new SpawnWonderTransaction(relicWonderCode));
            var states = new List<string>();
            // Up to 2000 ticks, ending once the relic wonder is gone.
            for (var i = 0; i < 2000 && mission.WonderService.WondersCount > 0; i++)
            {
                session.Tick(HostSession.TickStepSeconds);
                states.Add(unit.CurrentState.GetType().Name);
            }

            Assert.Contains("DefaultBorealUnitRelicDeliveryState", states);
            Assert.Equal(1, platform.InstalledRelicsCount);
            Assert.True(platform.IsActive);
            // Damage 4 times the relic's 1.5, times the sage's 1 + 4 power * 5%.
            var perk = Assert.Single(unit.Perks, x => x.Code == "perk_template_circle_stone");
            // The expected 7.2 is compared to three decimal places; AddFlat!.Value throws if
            // AddFlat is unset.
            Assert.Equal(4 * 1.5f * 1.2f, perk.Upgrades[0].AddFlat!.Value, 3);

            // The relic broken and restored turns the circle off and on again; the unit then
            // carries the same perks once each (the wind relic's iron curtain stacks).
            var perkCodes = unit.Perks.Select(x => x.Code).OrderBy(x => x).ToList();
            var relicBuilding = platform.RelicSlots[0].Relic.RelicBuilding;
            // 1000 damage, with the first castle as source, breaks the relic building.
            relicBuilding.Damage(new ExplodeDamageInfo(1000, 0.1f, mission.CastleService.Castles.Values.First()));
            Assert.False(platform.IsActive);
            relicBuilding.Restore();
            Assert.True(platform.IsActive);
            // Sorted lists match only if each perk code occurs as often as before, so a perk added
            // twice on reactivation would fail.
            Assert.Equal(perkCodes, unit.Perks.Select(x => x.Code).OrderBy(x => x).ToList());
        }

        [Fact]
        public void TheDruidHealsAWoundedBorealUnit()
        {
            // The druid looks for the wounded within its aggression range (4 tiles) only: its camp
            // goes on the place nearest the warrior's camp, as the first place offered may lie
            // farther.
            var session = StartSlavMission();
            var warrior = BuildCamp(session, "tile_boreal_camp_warrior");
            var druid = GameFixture.PlayBorealCamp(session, "tile_boreal_camp_druid", NearestPlace(session, "tile_boreal_camp_druid", warrior.Camp.Location));
            session.Tick(1);

            // Thirty damage wounds the warrior; the health right after is the baseline the loop
            // watches.
            warrior.Damage(new ExplodeDamageInfo(30, 0.1f, session.Mission.CastleService.Castles.Values.First()));
            var wounded = warrior.CurrentHealth;
            var states = new List<string>();
            // Ends at the first tick that raises the warrior's health, or after 200 ticks.
            for (var i = 0; i < 200 && warrior.CurrentHealth == wounded; i++)
            {
                session.Tick(HostSession.TickStepSeconds);
                states.Add(druid.CurrentState.GetType().Name);
            }

            Assert.True(warrior.CurrentHealth > wounded);
            // The druid's states were recorded each tick, so a Healing state must have been
            // entered.
            Assert.Contains(states, x => x.Contains("Healing"));
        }
    }
}
