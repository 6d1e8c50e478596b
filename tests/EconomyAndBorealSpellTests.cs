/*
 * Checks that each spell card, once given into the hand of a fresh mission, has its own effect on
 * camps, gold, the hand, the castle or boreal units. Each test starts a new mission through
 * StartFreshMission or StartBorealMission. It builds what the spell needs with the helpers: a
 * gate, a camp, a small house, a nomad land or a boreal camp. It then plays the card through the
 * host's play command, GameFixture.Play or Cast, and asserts the resulting state. A GoldGenerators
 * registered before the play records every gold generator added after it, so payouts are compared
 * as (gold, place) pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Transactions.Cards;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Spell cards played from the hand in a fresh mission, each through the play strategy the
    /// mission's SpellPlayStrategyFactory gives it; each test checks the spell's own effect.
    /// </summary>
    [Collection("GameScopes")]
    public class EconomyAndBorealSpellTests
    {
        /// <summary>
        /// Defaults to the board campaign, where only what a test lays pays gold, so gold asserted
        /// below comes from the spell alone. A null subFraction lets GameFixture take the faction's
        /// first subfaction.
        /// </summary>
        private static HostSession StartFreshMission(string fraction = "medieval", string subFraction = null) =>
            GameFixture.StartMission(GameFixture.BoardCampaign, fraction, subFraction);

        /// <summary>
        /// The returned index is the last hand position, so it points at the given card only until
        /// the hand changes again.
        /// </summary>
        private static int Give(HostSession session, string cardCode) => GameFixture.Give(session, cardCode);

        private static MissionCard HandCard(HostSession session, int index)
        {
            var data = session.Mission.MissionDataManager;
            // HandCards holds card ids in hand order, and the card itself is looked up by id in
            // MissionCards.
            return data.MissionCards[data.HandCards[index]];
        }

        /// <summary>
        /// Lays the castle gate on a side of the castle with free ground beyond it.
        /// </summary>
        private static Point PlayGate(HostSession session)
        {
            var gate = GameFixture.PlayGate(session);
            // Lets the mission run two seconds after the gate is laid, before callers play
            // anything onto the gate's cell.
            session.Tick(2);
            return gate;
        }

        /// <summary>
        /// Sets a camp on the road of a new castle gate.
        /// </summary>
        private static IWarriorCamp PlayCamp(HostSession session, string campCard = "card_camp_swordsmen")
        {
            var data = session.Mission.MissionDataManager;
            var gate = PlayGate(session);
            // The camp card is played onto the gate's own cell.
            session.Execute($"play {Give(session, campCard)} {gate.X} {gate.Y}");
            // Assert.Single requires the camp just played to be the only camp in the mission, and
            // returns it.
            return Assert.Single(data.Camps.Values);
        }

        /// <summary>
        /// Plays a card as the card screen does for strategies the host's play command takes for
        /// targeted ones: on the given target, or on nothing when the strategy accepts no target.
        /// </summary>
        private static void Cast(HostSession session, int index, IEntity target = null, HashSet<Guid> picked = null)
        {
            var card = HandCard(session, index);
            // Playability is checked first, so a card the mission refuses fails here rather than
            // inside the transaction.
            Assert.True(card.CanPlay);
            // The target check runs only when a target is given; untargeted casts skip it.
            Assert.True(target == null || card.SpellPlayStrategy.CanPlayOnTarget(card.CardData, (IDomainEntity)target));
            // Goes straight to the transaction service instead of the host's play command; picked
            // carries the preselected hand cards, or null.
            session.Mission.TransactionService.Process(new PlayCardTransaction(card, null, target, picked));
        }

        /// <summary>
        /// Plays a card that first needs cards picked from the hand, as the card screen does after
        /// the pick: the first cards it offers.
        /// </summary>
        private static HashSet<Guid> PlayWithPick(HostSession session, int index)
        {
            var data = session.Mission.MissionDataManager;
            // Asks the mission whether the card needs hand cards picked first, and gets the
            // minimum count and the cards it offers.
            Assert.True(CardPlayHelper.CardNeedPreselectedCards(HandCard(session, index), data, out _, out var min, out var offered));
            // Takes exactly the minimum from the offer, in offer order; with a minimum of one the
            // spell consumes a single card.
            var picked = offered.Take(min).ToHashSet();
            Cast(session, index, null, picked);
            return picked;
        }

        [Fact]
        public void RestoreBringsBackTheFallenWarriorsOfACamp()
        {
            var session = StartFreshMission();
            var camp = PlayCamp(session);
            foreach (var unit in camp.Units.Cast<BaseUnit>())
            {
                // Kills every warrior of the camp.
                unit.Kill();
            }

            // One tick passes before NeedRestore is read, so the camp has registered its losses.
            session.Tick(1);
            Assert.True(camp.NeedRestore);

            // Restore is aimed at the camp's cell; GameFixture.Play waits for the gold it costs.
            GameFixture.Play(session, "card_spell_restore", camp.Location);

            Assert.False(camp.NeedRestore);
            Assert.All(camp.Units.Cast<BaseUnit>(), x => Assert.Equal(Domain.Enums.AliveState.Alive, x.AliveState));
        }

        [Fact]
        public void PoolingPaysGoldAtEachCampForItsWarriors()
        {
            var session = StartFreshMission();
            var camp = PlayCamp(session);
            // Registered after the camp is set, so only generators added by the spell itself are
            // recorded.
            var generators = new GoldGenerators(session);

            session.Execute($"play {Give(session, "card_spell_pooling")}");

            // Two gold per warrior, placed at the camp: a camp of 3 warriors yields (6, its
            // location). Contains lets other generators appear too.
            Assert.Contains((2 * camp.Units.Count, camp.Location), generators.Added);
        }

        [Fact]
        public void PasturePaysGoldForEachFreeCellAroundThePlace()
        {
            var session = StartFreshMission();
            var generators = new GoldGenerators(session);

            var tiles = session.Mission.MissionDataManager.Tiles;
            var place = new Point(1, 1);
            // Counts the cells in range 1 of (1,1) that hold no tile.
            var free = place.GetSquareRange(1, true).Count(x => !tiles.ContainsKey(x));
            // The premise needs at least one free cell, so the payout is not zero.
            Assert.InRange(free, 1, 7);

            session.Execute($"play {Give(session, "card_spell_pasture")} {place.X} {place.Y}");

            // One generator at the cast cell, paying one gold per free cell: 4 free cells give (4,
            // (1,1)).
            Assert.Equal((free, place), Assert.Single(generators.Added));
        }

        /// <summary>
        /// Each row gives a flat gold amount and a gold amount per road location.
        /// </summary>
        [Theory]
        [InlineData("card_spell_karmic_donation", 6, 0)]
        [InlineData("card_spell_above_the_law", 3, 1)]
        public void DonationSpellsTakeAPickedCardForGoldAtTheCentre(string spellCard, int gold, int goldPerRoad)
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            // The gate provides road locations for the per-road term.
            PlayGate(session);
            Give(session, "tile_field_road");
            var generators = new GoldGenerators(session);
            // Road locations are counted before the spell, and must be nonzero so the per-road
            // term is actually tested.
            var roads = data.RoadParts.LocationsWithRoadPart.Count;
            Assert.True(roads > 0);

            // The pick takes exactly one card.
            var picked = Assert.Single(PlayWithPick(session, Give(session, spellCard)));

            // The picked card leaves the hand and does not go back to the deck.
            Assert.DoesNotContain(picked, data.HandCards);
            Assert.DoesNotContain(picked, data.DeckCards);
            // For example, with 5 road locations above_the_law pays 3 + 1 * 5 = 8 at the centre,
            // and karmic_donation pays 6 whatever the roads.
            Assert.Equal((gold + goldPerRoad * roads, Point.Center), Assert.Single(generators.Added));
        }

        [Fact]
        public void AddArtifactSpellBringsTheArtifactIntoTheMission()
        {
            var session = StartFreshMission();

            // Played through the host's play command without a place.
            session.Execute($"play {Give(session, "card_spell_add_artifact")}");

            Assert.Contains("artifact_lucky_coin", session.Mission.MissionDataManager.MissionArtifactSettings.MissionArtifactCodes);
        }

        [Fact]
        public void ElementSwitchTurnsAFireCampToWater()
        {
            var session = StartFreshMission();
            // The fire swordsmen card gives a camp whose element starts as Fire.
            var camp = (IEntityWithElement)PlayCamp(session, "card_camp_fire_swordsmen");
            Assert.Equal(ElementCode.Fire, camp.Element.Code);

            // The same camp is viewed through IEntityWithLocation to aim the spell at its cell.
            GameFixture.Play(session, "card_spell_element_switch", ((IEntityWithLocation)camp).Location);

            Assert.Equal(ElementCode.Water, camp.Element.Code);
        }

        [Fact]
        public void RandomTowersChangesTowersOfTheCastle()
        {
            var session = StartFreshMission();
            // The tower objects are captured once, so before and after are read from the same
            // towers, index by index.
            var towers = session.Mission.CastleService.Towers.ToList();
            var before = towers.Select(x => x.BuildingModel.Code).ToList();

            GameFixture.Play(session, "card_spell_random_towers");

            var after = towers.Select(x => x.BuildingModel.Code).ToList();
            // At least one tower must have changed its building model.
            Assert.NotEqual(before, after);
            // Only towers whose code changed at their index are checked, and each of them must now
            // be an archer or a mage tower.
            Assert.All(after.Where((x, i) => x != before[i]), x => Assert.Contains(x, new[] { "tower_archer", "tower_mage" }));
        }

        [Fact]
        public void AntiRoadExhaustsTheRoadCardsInHandAndGrowsTheBank()
        {
            var session = StartFreshMission();
            var data = session.Mission.MissionDataManager;
            Give(session, "tile_field_road");
            Give(session, "tile_field_road");
            // The last hand card after the play is spared: the one drawn for it, or this one.
            Give(session, "tile_field_plain");
            // The dealt hand may hold road cards (gates) of its own.
            var roads = data.HandCards.Where(x => data.MissionCards[x].CardData.HasRoads).ToList();
            // Capacity is read before the spell so only its growth is measured.
            var capacity = data.World.BankCapacity;

            // Cast with no target, as the spell accepts none.
            Cast(session, Give(session, "card_spell_anti_road"));

            // None of the road cards held before the spell remain in the hand.
            Assert.DoesNotContain(data.HandCards, x => roads.Contains(x));
            // The bank grows by 5 per road card: 3 road cards in hand raise capacity by 15.
            Assert.Equal(capacity + roads.Count * 5, data.World.BankCapacity);
        }

        [Fact]
        public void SoulHealerAscensionAddsAResurrectionPerkGrowingWithTheAct()
        {
            var session = StartFreshMission();

            session.Execute($"play {Give(session, "card_spell_soul_healer_ascension")}");

            // The spell adds exactly one soul healer perk to the mission.
            var perk = Assert.Single(session.Mission.PerkService.MissionPerks, x => x.Code == "perk_template_soul_healer");
            // The perk's size depends on the campaign's active act.
            var act = CampaignScope.CampaignService.Campaign.ActiveAct.ActCode;
            // The resurrection chance adds 10 plus 5 per act counted from one: act 0 gives 15, act
            // 1 gives 20.
            Assert.Equal(10 + 5 * (act + 1), perk.Upgrades.Single(x => x.AttributeCode == AttributeEnum.ResurrectionChance).AddFlat);
        }

        /// <summary>
        /// Lays a gate and builds a small house on its cell, then returns that cell.
        /// </summary>
        private static Point PlaySmallHouse(HostSession session)
        {
            var data = session.Mission.MissionDataManager;
            var gate = PlayGate(session);
            session.Execute($"play {Give(session, "card_small_house")} {gate.X} {gate.Y}");
            // The house is recognised by its Smallhouse tag at the gate's cell.
            Assert.Contains(data.Buildings.Values, x => x.Location == gate && x.Tags.Contains("Smallhouse"));
            return gate;
        }

        [Fact]
        public void CheeseDairyPaysGoldForEachSmallHouse()
        {
            var session = StartFreshMission();
            PlaySmallHouse(session);
            var generators = new GoldGenerators(session);

            // Cast on cell (2,2) through the host's play command.
            session.Execute($"play {Give(session, "card_spell_cheese_dairy")} 2 2");

            // With the one small house laid, the spell adds a single generator of 3 gold at the
            // cast cell.
            Assert.Equal((3, new Point(2, 2)), Assert.Single(generators.Added));
        }

        [Fact]
        public void FortificationWallsInASmallHouseOnlyOnce()
        {
            var session = StartFreshMission();
            var house = PlaySmallHouse(session);
            var data = session.Mission.MissionDataManager;

            // Fortification is aimed at the small house's cell.
            GameFixture.Play(session, "card_spell_fortification", house);

            // Exactly one fortification building stands at the house's cell.
            Assert.Single(data.Buildings.Values, x => x.Location == house && ((IBuildingModel<string>)x.BuildingModel).Code == "building_fortification");
            var again = HandCard(session, Give(session, "card_spell_fortification"));
            // A second fortification card finds no house left to wall in, so it cannot be played.
            Assert.False(again.CanPlay);
        }

        private static IBorealUnit StartBorealMission()
        {
            // Boreal camps need the slav faction with its druid subfaction.
            var session = StartFreshMission("slav", "slav_druids");
            var unit = GameFixture.PlayBorealCamp(session, "tile_boreal_camp_warrior");
            // One tick after the camp is placed, before the unit is handed back.
            session.Tick(1);
            return unit;
        }

        [Fact]
        public void HolidaySunRestoresTheFallenBorealUnits()
        {
            var unit = (BaseBorealUnit)StartBorealMission();
            // The session is the shared static host that StartBorealMission already used.
            var session = GameFixture.Session;
            unit.Kill();
            session.Tick(1);
            // The premise: after a tick the killed unit is no longer alive.
            Assert.NotEqual(Domain.Enums.AliveState.Alive, unit.AliveState);
            // The holiday cards are played on a nomad land, so one is closed beside the castle
            // first.
            var land = GameFixture.MakeNomadLand(session);

            GameFixture.Play(session, "card_holiday_sun", land.Locations.First());

            Assert.Equal(Domain.Enums.AliveState.Alive, unit.AliveState);
        }

        [Fact]
        public void HolidayMoonGivesEachBorealUnitSouls()
        {
            var unit = (BaseBorealUnit)StartBorealMission();
            var session = GameFixture.Session;
            var souls = unit.CollectedSouls;
            var land = GameFixture.MakeNomadLand(session);

            GameFixture.Play(session, "card_holiday_moon", land.Locations.First());

            // The spell gives the boreal unit 3 souls on top of what it had.
            Assert.Equal(souls + 3, unit.CollectedSouls);
        }

        [Fact]
        public void CreateCircleBuildsACircleWithRelicSlotsOnAPlatformOnce()
        {
            StartBorealMission();
            var session = GameFixture.Session;
            var platforms = session.Mission.CircleService.CirclePlatforms.Values;
            // The boreal mission offers four circle platforms.
            Assert.Equal(4, platforms.Count);
            var platform = platforms.First();

            // Cast with the platform as target, so Cast also checks that the spell accepts it.
            Cast(session, Give(session, "card_spell_create_circle"), platform);

            Assert.True(platform.CircleCreated);
            Assert.Single(platform.RelicSlots);
            Assert.Equal("Circle_stone_title", platform.TitleTranslation);
            var again = HandCard(session, Give(session, "card_spell_create_circle"));
            // A platform that already has a circle refuses a second create_circle.
            Assert.False(again.SpellPlayStrategy.CanPlayOnTarget(again.CardData, platform));
        }

        [Fact]
        public void SpawnWonderPutsARelicInTheFieldThatHolidaySageCarriesIntoACircle()
        {
            StartBorealMission();
            var session = GameFixture.Session;
            var wonders = session.Mission.WonderService.Wonders;
            var platform = session.Mission.CircleService.CirclePlatforms.Values.First();
            // A circle is created first so the relic has a slot to be carried into.
            Cast(session, Give(session, "card_spell_create_circle"), platform);

            session.Execute($"play {Give(session, "card_spell_spawn_wonder")}");
            // The spell adds one wonder, a relic.
            var relic = Assert.IsType<Domain.Wonders.RelicWonder>(Assert.Single(wonders));
            // The relic starts standing in the field.
            Assert.Equal(Domain.Relics.RelicBuildingState.StandingInField, relic.RelicBuilding.State);
            var field = relic.RelicBuilding.Location;
            // Its field cell is reserved while it stands there.
            Assert.Contains(field, session.Mission.MissionDataManager.ReservedLocations.Keys);
            var land = GameFixture.MakeNomadLand(session);

            // Holiday sage is played on the nomad land and carries the relic into the circle.
            GameFixture.Play(session, "card_holiday_sage", land.Locations.First());

            // Once the relic is carried, it leaves the wonder list, fills one relic slot of the
            // platform and frees the reserved cell.
            Assert.Empty(wonders);
            Assert.Equal(1, platform.InstalledRelicsCount);
            Assert.DoesNotContain(field, session.Mission.MissionDataManager.ReservedLocations.Keys);
        }

        [Fact]
        public void HallucinationGivesACardThatSetsAnIllusoryCopyOfTheCamp()
        {
            var session = StartFreshMission();
            var camp = PlayCamp(session);
            var data = session.Mission.MissionDataManager;

            GameFixture.Play(session, "card_spell_hallucination", camp.Location);
            // The spell adds a card to the hand, found by its data type because its index is not
            // known.
            var index = data.HandCards.FindIndex(x => data.MissionCards[x].CardData is Domain.Cards.HallucinationCardData);
            var card = (Domain.Cards.HallucinationCardData)HandCard(session, index).CardData;
            // The new card spawns as many units as the camp has, in an illusory camp.
            Assert.Equal(camp.Units.Count, card.SpawnObjectCount);
            Assert.Equal(CampType.Illusionary, card.SpawnObjectCampData.CampType);
            // Doubling the gate's offset gives the next cell out from the castle, which PlayGate's
            // FreeSide found free: a gate at (1,0) gives (2,0).
            var road = new Point(2 * camp.Location.X, 2 * camp.Location.Y);
            session.Execute($"play {Give(session, "tile_field_road")} {road.X} {road.Y}");
            // Two ticks pass before the illusion card is played on the new road.
            session.Tick(2);

            session.Execute($"play {index} {road.X} {road.Y}");

            // The illusion is the one camp that is not the original.
            var illusion = Assert.Single(data.Camps.Values, x => x != camp);
            Assert.Equal(camp.Units.Count, illusion.Units.Count);
            // The copy has the same unit count and the same health for its first unit as the
            // original.
            Assert.Equal(camp.Units[0].Health, illusion.Units[0].Health);
        }

        [Fact]
        public void CampToTileTurnsAnIllusoryBorealCampOffTheLandIntoAField()
        {
            var unit = StartBorealMission();
            var session = GameFixture.Session;
            var data = session.Mission.MissionDataManager;
            // Hallucination is cast directly on the boreal unit as its target.
            Cast(session, Give(session, "card_spell_hallucination"), unit);
            var index = data.HandCards.FindIndex(x => data.MissionCards[x].CardData is Domain.Cards.HallucinationCardData);
            // The card is played on the first place the host lists for it.
            var at = session.PlacesFor(HandCard(session, index)).First();
            session.Execute($"play {index} {at.X} {at.Y}");
            var illusion = Assert.Single(data.Camps.Values);
            // The illusory camp stands on a cell with no tile.
            Assert.False(data.Tiles.ContainsKey(illusion.Location));

            GameFixture.Play(session, "card_spell_camp_to_tile", illusion.Location);
            // One tick after the spell, before the checks.
            session.Tick(1);

            Assert.Empty(data.Camps.Values);
            // The camp is gone, and a tile now lies at its cell with every side Field.
            Assert.All(data.Tiles[illusion.Location].Sides, x => Assert.Equal(GroundType.Field, x));
        }

        /// <summary>
        /// Each of these cards needs a target on the map.
        /// </summary>
        [Theory]
        [InlineData("card_spell_restore")]
        [InlineData("card_spell_element_switch")]
        [InlineData("card_spell_fortification")]
        [InlineData("card_spell_camp_to_tile")]
        [InlineData("card_spell_create_circle")]
        [InlineData("card_contract_lords_will")]
        public void TargetedSpellsCannotBePlayedWhileNothingOnTheMapFits(string spellCard)
        {
            // Nothing in the fresh mission is a fitting target for any of these cards.
            var session = StartFreshMission();

            var card = HandCard(session, Give(session, spellCard));

            Assert.False(card.CanPlay);
            // The expected message is translated the same way, so the check does not depend on the
            // session's language.
            Assert.Equal(LocalizationDataManager.Translate("PlayErrorTargetMissing"), card.CanPlayErrorMessage);
        }
    }
}
