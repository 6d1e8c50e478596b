/*
 * Maps a spell code to the transaction that carries out the spell. It looks up the spell model,
 * switches on its SpellType, and constructs the matching spell, passing whichever of the model,
 * target, location, preselected cards or card enchant that spell needs. Many cases have a
 * precondition: a location value, a target of a particular runtime type, or non-empty preselected
 * cards. When that precondition fails, the output stays null, just as it does for unknown codes
 * and spell types with no case. The return value only says whether a transaction was produced, so
 * callers such as AddRoadPartTransaction enqueue it only on true.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Spells
{
    public static class SpellFactory
    {
        /// <summary>
        /// The target may be any entity and the location is optional. preselectedCards can be null,
        /// as it is from road parts. cardEnchant matters only to ChangeWarriorModel.
        /// </summary>
        public static bool TryCreateSpell(string spellCode, IEntity spellTarget, Point? location, HashSet<System.Guid> preselectedCards, IGameDataManager gameDataManager, out ITransaction spell, EnchantCode cardEnchant = EnchantCode.Undefined)
        {
            // Setting the output first means every path that builds nothing leaves it null, which
            // the final null check turns into false.
            spell = null;

            // An unknown code returns false before the switch, without throwing.
            if (!gameDataManager.Spells.TryGetItem(spellCode, out var spellModel))
            {
                return false;
            }

            switch (spellModel.SpellType)
            {
                case SpellType.AddWorldBuff:
                    spell = new AddWorldBuffSpell(spellModel);
                    break;
                case SpellType.FullHealOrx:
                    spell = new FullHealOrxSpell(spellModel);
                    break;
                case SpellType.CoinsPerRoad:
                    // Location-based spells (CoinsPerRoad, AddWarriorsToCampsWithinZone, Geology,
                    // Orchard, Pasture, CheeseDairy, Fortification) produce nothing when the
                    // location is null.
                    if (location.HasValue)
                    {
                        spell = new CoinsPerRoadSpell(spellModel, spellTarget, (Point)location);
                    }
                    break;
                case SpellType.AddTimeToWaveSpawn:
                    spell = new Domain.Spells.AddTimeToWaveSpawnSpell(spellModel);
                    break;
                case SpellType.DuskBringer:
                    spell = new DuskBringer(spellModel);
                    break;
                case SpellType.AddItem:
                    spell = new AddItemSpell(spellModel);
                    break;
                case SpellType.UpgradeRuneInHandCards:
                    spell = new UpgradeRuneSpell(spellModel);
                    break;
                case SpellType.AddWorldPerk:
                    spell = new AddWorldPerkSpell(spellModel);
                    break;
                case SpellType.DelayWaveOnRoadLenght:
                    // This spell receives the target exactly as given, with no type check.
                    spell = new DelayWaveOnRoadLenght(spellModel, spellTarget);
                    break;
                case SpellType.AddCardToPlayerDeck:
                    spell = new AddCardToPlayerDeckSpell(spellModel);
                    break;
                case SpellType.AddDamageByCastlePartCount:
                    // Type-pattern cases build nothing when the target is not of the required
                    // type, so the call returns false rather than throwing.
                    if (spellTarget is Castle castleTarget)
                        spell = new AddDamageByCastlePartCountSpell(spellModel, castleTarget);
                    break;
                case SpellType.AddNextWaveCountMultiplier:
                    spell = new AddNextWaveCountMultiplierSpell(spellModel);
                    break;
                case SpellType.AddOrxCardOnMissionEnd:
                    spell = new AddOrxCardOnMissionEndSpell(spellModel);
                    break;
                case SpellType.AddOrxWavesToMission:
                    spell = new AddOrxWavesToMission(spellModel);
                    break;
                case SpellType.DebugDestroy:
                    // DebugDestroy receives only the target, not the spell model.
                    spell = new DebugDestroySpell(spellTarget);
                    break;
                case SpellType.ChangeWarriorModel:
                    if (spellTarget is Camp warriorCampTarget)
                        spell = new ChangeWarriorModelSpell(spellModel, warriorCampTarget, cardEnchant);
                    break;
                case SpellType.SetDictate:
                    if (spellTarget is IEntityWithDictate setDictateTarget)
                        spell = new SetDictateSpell(spellModel, setDictateTarget);
                    break;
                case SpellType.SetCommander:
                    if (spellTarget is IEntityWithCommander setCommanderTarget)
                        spell = new SetCommanderSpell(spellModel, setCommanderTarget);
                    break;
                case SpellType.RestoreCaravans:
                    // RestoreCaravans, Etherlord, ResetHand and HolidaySun are constructed without
                    // any arguments.
                    spell = new RestoreCaravansSpell();
                    break;
                case SpellType.AddWarriorsToCampsWithinZone:
                    if (location.HasValue)
                    {
                        spell = new AddWarriorsToCampsWithinZoneSpell(spellModel, (Point)location);
                    }
                    break;
                case SpellType.Geology:
                    if (location.HasValue)
                    {
                        spell = new GeologySpell(spellModel, (Point)location);
                    }
                    break;
                case SpellType.Orchard:
                    if (location.HasValue)
                    {
                        spell = new OrchardSpell(spellModel, (Point)location);
                    }
                    break;
                case SpellType.MercenaryContract:
                    if (spellTarget is Camp mercenaryContractTarget)
                        spell = new MercenaryContractSpell(spellModel, mercenaryContractTarget);
                    break;
                case SpellType.Tournament:
                    if (spellTarget is Camp tournamentTarget)
                        spell = new TournamentSpell(spellModel, tournamentTarget);
                    break;
                case SpellType.EnchantWeaponInHandCards:
                    spell = new EnchantWeaponSpell(spellModel);
                    break;
                case SpellType.Etherlord:
                    spell = new EtherlordSpell();
                    break;
                case SpellType.ResetHand:
                    spell = new ResetHandSpell();
                    break;
                case SpellType.AddGold:
                    // AddGold takes the nullable location unchanged, so it is built whether or not
                    // a location is present.
                    spell = new AddGoldSpell(spellModel, location);
                    break;
                case SpellType.Epiphany:
                    spell = new EpiphanySpell(spellModel);
                    break;
                case SpellType.DamageAllOrx:
                    spell = new DamageAllOrxSpell(spellModel);
                    break;
                case SpellType.Restore:
                    if (spellTarget is IRestorable restorableTarget)
                        spell = new RestoreSpell(restorableTarget);
                    break;
                case SpellType.Pooling:
                    spell = new PoolingSpell(spellModel);
                    break;
                case SpellType.KarmicDonation:
                    // KarmicDonation takes preselectedCards unchecked, so the set may be null or
                    // empty.
                    spell = new KarmicDonationSpell(spellModel, preselectedCards);
                    break;
                case SpellType.AddArtifactToMission:
                    spell = new AddArtifactToMissionSpell(spellModel);
                    break;
                case SpellType.Pasture:
                    if (location.HasValue)
                    {
                        spell = new PastureSpell(spellModel, (Point)location);
                    }
                    break;
                case SpellType.CheeseDairy:
                    if (location.HasValue)
                    {
                        spell = new CheeseDairySpell(spellModel, (Point)location);
                    }
                    break;
                case SpellType.SpawnWonder:
                    spell = new SpawnWonderSpell(spellModel);
                    break;
                case SpellType.ElementSwitch:
                    if (spellTarget is IEntityWithElement elementTarget)
                        spell = new ElementSwitchSpell(elementTarget);
                    break;
                case SpellType.RandomTowers:
                    if (spellTarget is Castle randomTowersTarget)
                        spell = new RandomTowersSpell(spellModel, randomTowersTarget);
                    break;
                case SpellType.AboveTheLaw:
                    // This case reads Count directly, so it needs a non-null set, and it builds
                    // nothing unless the set holds at least one card.
                    if (preselectedCards.Count > 0)
                    {
                        spell = new AboveTheLawSpell(spellModel, preselectedCards);
                    }
                    break;
                case SpellType.AntiRoad:
                    spell = new AntiRoadSpell(spellModel);
                    break;
                case SpellType.Fortification:
                    if (location.HasValue)
                    {
                        spell = new FortificationSpell(spellModel, (Point)location);
                    }
                    break;
                case SpellType.CampToTile:
                    if (spellTarget is IWarriorCamp campToTileTarget)
                        spell = new CampToTileSpell(spellModel, campToTileTarget);
                    break;
                case SpellType.Hallucination:
                    if (spellTarget is Camp hallucinationTarget)
                    {
                        // A camp target is copied from its first unit with the camp's unit count,
                        // its mobility and the Illusionary camp type. This requires the camp to
                        // have at least one unit.
                        spell = new HallucinationSpell(spellModel, hallucinationTarget.Units[0], hallucinationTarget.Units.Count, CampType.Illusionary, hallucinationTarget.CanMove, "illusionary_warrior");
                    }
                    else if (spellTarget is Units.IBorealUnit squadTarget)
                    {
                        // A boreal unit target becomes a single immobile copy with the
                        // IllusionaryBoreal camp type. Because Camp is checked first, a target
                        // that is both takes the camp branch.
                        spell = new HallucinationSpell(spellModel, squadTarget, 1, CampType.IllusionaryBoreal, false, "boreal_illusionary");
                    }
                    break;
                case SpellType.SoulHealerAscension:
                    spell = new SoulHealerAscensionSpell(spellModel);
                    break;
                case SpellType.CreateCircle:
                    if (spellTarget is CirclePlatform circleTarget)
                        spell = new CircleSpell(spellModel, circleTarget);
                    break;
                case SpellType.StartContract:
                    if (spellTarget is IContractTarget contractTarget)
                        spell = new StartContractSpell(spellModel, contractTarget);
                    break;
                case SpellType.HolidaySun:
                    spell = new HolidaySunSpell();
                    break;
                case SpellType.HolidayMoon:
                    spell = new HolidayMoonSpell(spellModel);
                    break;
                case SpellType.HolidaySage:
                    spell = new HolidaySageSpell(spellModel);
                    break;
            }

            return spell != null;
        }
    }
}
