/*
 * Each test starts a fresh board campaign mission and sets up what the spell needs: a castle gate
 * with a swordsmen camp on it, an orx wave, or a card given to the hand. It then plays the spell
 * through GameFixture and compares the value the spell should move with a reading taken before.
 * Hand cards are found through HandCards indexes into MissionCards, and the objects found are read
 * again after the spell, so changes made to them in place show up. One test starts its own mission
 * in another campaign to place camps and commanders side by side.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Spell cards played from the hand in a fresh mission through the host, each through the play
    /// strategy of its spell, checked by the spell's own effect on the world.
    /// </summary>
    [Collection("GameScopes")]
    public class CampAndWorldSpellTests
    {
        private static HostSession StartFreshMission() => GameFixture.StartMission(GameFixture.BoardCampaign);

        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static void Play(HostSession session, string cardCode, Point? at = null) => GameFixture.Play(session, cardCode, at);

        private static Point Gate(HostSession session) => GameFixture.PlayGate(session);

        /// <summary>
        /// Plays the swordsmen camp on the cell and returns the one camp standing there; it fails
        /// if no camp or several camps stand on that cell.
        /// </summary>
        private static Camp PlayCamp(HostSession session, Point at)
        {
            Play(session, "card_camp_swordsmen", at);
            return Assert.Single(session.Mission.MissionDataManager.Camps.Values.OfType<Camp>(), x => x.Location == at);
        }

        [Fact]
        public void MercenaryContractDisbandsTheCamp()
        {
            var session = StartFreshMission();
            var camp = PlayCamp(session, Gate(session));

            Play(session, "card_spell_mercenary_contract");
            // One second of ticks passes before the check, so the camp's disbanding has run before
            // the camps are read.
            session.Tick(1);

            Assert.DoesNotContain(camp, session.Mission.MissionDataManager.Camps.Values);
        }

        [Fact]
        public void WorldBuffSpellGivesTheWorldTheBuffsPerk()
        {
            var session = StartFreshMission();
            var world = session.Mission.MissionDataManager.World;
            var reward = world.OrxCardRewardCountIncrement;

            Play(session, "card_spell_world_buff");

            Assert.Equal(reward + 1, world.OrxCardRewardCountIncrement);
        }

        [Fact]
        public void FullHealOrxHealsTheTaggedOrx()
        {
            var session = StartFreshMission();
            Play(session, "card_spell_call_wave");
            Play(session, "card_spell_damage_all_orx");
            // Only orx tagged defaultorx are checked, and the list is fixed before the heal, so
            // the same units are read again after it.
            var orx = session.Mission.MissionDataManager.Orx.Values.OfType<BaseUnit>().Where(x => x.Tags.Contains("defaultorx")).ToList();
            Assert.NotEmpty(orx);
            // Each must be below full health after the damage spell, or the heal would show
            // nothing.
            Assert.All(orx, x => Assert.True(x.CurrentHealth < x.Health));

            Play(session, "card_spell_full_heal_orx");

            Assert.All(orx, x => Assert.Equal(x.Health, x.CurrentHealth));
        }

        [Fact]
        public void DuskBringerCallsTheNextWaveAndRaisesSpellPrices()
        {
            var session = StartFreshMission();
            var waves = session.Mission.WaveService;
            var data = session.Mission.MissionDataManager;
            // A call wave card is given to the hand only so that its gold price can be watched
            // across the dusk bringer.
            var spell = data.MissionCards[data.HandCards[Give(session, "card_spell_call_wave")]];
            var price = spell.PlayPrice.GoldPrice;
            // Peek reads the next queued wave's start time without taking it off the queue; after
            // the spell the wave service's spawn time must equal it.
            var next = waves.WavesToSpawn.Peek().SpawnTimeFromStartSec;

            Play(session, "card_spell_dusk_bringer");

            Assert.Equal(next, waves.WaveSpawnTimeFromStartSec);
            Assert.Equal(price + 1, spell.PlayPrice.GoldPrice);
        }

        [Theory]
        [InlineData("card_spell_upgrade_rune", "card_rune_plain", "card_rune_plain_tier_2", EnchantCode.Undefined)]
        [InlineData("card_spell_etherlord", "card_spell_gold", "card_spell_gold_tier_2", EnchantCode.Undefined)]
        [InlineData("card_spell_enchant_weapon", "card_weapon_bow", "card_weapon_bow", EnchantCode.MakeFavourite)]
        public void HandSpellsUpgradeOrEnchantHandCards(string card, string handCard, string expected, EnchantCode enchant)
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            // The target is the hand card object itself; the spell must change its code or its
            // enchant in place, and for the weapon enchant the code stays card_weapon_bow.
            var target = data.MissionCards[data.HandCards[Give(session, handCard)]];

            Play(session, card);

            Assert.Equal(expected, target.CardData.Code);
            Assert.Equal(enchant, target.EnchantCode);
        }

        [Fact]
        public void DamageByCastlePartCountAddsAMissionDamagePerk()
        {
            var session = StartFreshMission();
            var perks = session.Mission.PerkService.MissionPerks;
            var count = perks.Count;

            Play(session, "card_spell_damage_by_castle_parts");

            Assert.Equal(count + 1, perks.Count);
            // The new perk is the last one in the list and carries exactly one upgrade, on damage.
            Assert.Equal(AttributeEnum.Damage, perks.Last().Upgrades.Single().AttributeCode);
        }

        [Fact]
        public void WorldPerkSpellsRaiseTheOrxCardRewardAndTheBankCapacity()
        {
            var session = StartFreshMission();
            var world = session.Mission.MissionDataManager.World;
            var reward = world.OrxCardRewardCountIncrement;
            var bank = world.BankCapacity;

            Play(session, "card_spell_orx_card_on_mission_end");
            var camp = PlayCamp(session, Gate(session));
            Play(session, "card_spell_geology");

            Assert.Equal(reward + 1, world.OrxCardRewardCountIncrement);
            // The bank grows by three for each unit of distance from the map center to the camp,
            // rounded up: a camp 2.3 away gives a ceiling of 3 and 9 more capacity.
            Assert.Equal(bank + 3 * (int)System.Math.Ceiling(Point.Distance(Point.Center, camp.Location)), world.BankCapacity);
        }

        [Fact]
        public void AddOrxWavesQueuesMoreWaves()
        {
            var session = StartFreshMission();
            var waves = session.Mission.WaveService.WavesToSpawn;
            var count = waves.Count;

            Play(session, "card_spell_add_orx_waves");

            Assert.Equal(count + 2, waves.Count);
        }

        [Fact]
        public void CampSpellsChangeTheWeaponDictateAndCommanderOfTheCamp()
        {
            var session = StartFreshMission();
            var camp = PlayCamp(session, Gate(session));
            var units = camp.Units.Count;

            Play(session, "card_spell_change_warrior_model");
            Play(session, "card_spell_set_dictate");
            Play(session, "card_spell_set_commander");

            Assert.Equal("camp_archers", camp.CampCode);
            Assert.Equal("dictate_shield", camp.DictateCode);
            Assert.Equal("commander_captain", camp.CommanderCode);
            // Exactly one unit more is expected once all three spells have been played.
            Assert.Equal(units + 1, camp.Units.Count);
        }

        [Fact]
        public void ACommanderReplacingTheRecruiterTakesBackTheStatsItPooled()
        {
            var session = GameFixture.StartMission("campaign_camp_kinds");
            var side = GameFixture.FreeSide(session, 3);
            // The gate lies one step out along the free side, and the two road cells lie two and
            // three steps out.
            var at = new Point(2 * side.X, 2 * side.Y);
            var next = new Point(3 * side.X, 3 * side.Y);
            Play(session, "tile_castle_gate", side);
            Play(session, "tile_field_road", at);
            Play(session, "tile_field_road", next);
            Play(session, "card_camp_titan_breakers", at);
            var unit = (BaseUnit)Assert.Single(session.Mission.MissionDataManager.Camps.Values.OfType<Camp>(), x => x.Location == at).Units[0];
            // The unit's health is noted before any commander is set, as the base the sergeant
            // must bring it back to.
            var health = unit.Health;
            Play(session, "card_commander_recruiter", at);
            Play(session, "card_camp_militia", next);
            // With the recruiter set and a second camp placed on the next cell, one second of
            // ticks must raise this unit's health.
            session.Tick(1);
            Assert.True(unit.Health > health);

            Play(session, "card_commander_sergeant", at);
            // Replacing the recruiter with the sergeant must bring the unit's health back to
            // exactly the noted base.
            session.Tick(1);

            Assert.Equal(health, unit.Health);
        }

        [Fact]
        public void AddWarriorsToCampsWithinZoneAddsWarriorsToTheCamp()
        {
            var session = StartFreshMission();
            var camp = PlayCamp(session, Gate(session));
            var units = camp.Units.Count;

            Play(session, "card_spell_warriors_within_zone");

            Assert.Equal(units + 2, camp.Units.Count);
        }

        [Fact]
        public void EpiphanyRestoresUsesOfDiscardedCards()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            var gold = data.MissionCards[data.HandCards[Give(session, "card_spell_gold")]];
            // The card is played by the index of its own id in the hand, so the card whose uses
            // are checked is the one that was spent.
            session.Execute($"play {data.HandCards.IndexOf(gold.Id)}");
            Assert.Contains(gold.Id, data.DiscardedCards);
            Assert.Equal(gold.UseCount - 1, gold.UseCountLeft);

            Play(session, "card_spell_epiphany");

            Assert.Equal(gold.UseCount, gold.UseCountLeft);
        }
    }
}
