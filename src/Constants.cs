/*
 * Holds the core's shared fixed values: numeric tuning numbers, string codes used as keys into
 * game data, settings keys, resource paths and tag names, grouped by topic into nested static
 * classes. Most members are const, so their values are copied into each calling assembly at
 * compile time, and changing one needs those callers rebuilt to take effect. The few static
 * readonly fields are computed once, when the class is first used.
 */
using System;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core
{
    public static class Constants
    {
        /// <summary>
        /// Silver-to-gold ratio as a whole number; for example, 250 silver gives 2 gold under
        /// integer division by it and 50 silver as the remainder.
        /// </summary>
        public const int SilverInGold = 100;
        /// <summary>
        /// Set at -99 rather than -100; if a percent p is applied as a (100 + p) / 100 factor, this
        /// floor leaves 0.01 instead of zero.
        /// </summary>
        public const int MinNegativePercent = -99;

        public const int AreaEffectRange = 1;
        public const int RewardAddCardCount = 3;
        public const int RewardAddOrxCardCount = 2;

        public const string ClearWeatherCode = "Clear";
        public const string HalloweenDecorationCollectionCode = "decoration_collection_halloween";
        public const string NewYearDecorationCollectionCode = "decoration_collection_new_year";

        /// <summary>
        /// Resource path with a forward slash, in the same form as the CooldownCounterIcons paths.
        /// </summary>
        public const string DazeEffect = "buffEffects/daze_effect";

        /// <summary>
        /// Uses static readonly rather than const because a struct value like Cell cannot be a C#
        /// constant; it is set once at type initialisation.
        /// </summary>
        public static readonly Cell DefaultOrxTargetLocation = Cell.zero;

        public const float StackTimeSec = 20f;

        public const int MaxDefencePenetration = 100;

        public const int TileSideCount = 4;
        public const int MaxMonstersCountInLair = 4;

        /// <summary>
        /// Halves whatever range it scales; a range of 4 becomes 2.
        /// </summary>
        public const float HealFollowRangeMultiplier = 0.5f;

        public const int DefaultAvailableTilesRange = 1;
        /// <summary>
        /// Twice DefaultAvailableTilesRange; kept as a separate value so either can be tuned alone.
        /// </summary>
        public const int SlavAvailableTilesRange = 2;
        public const int NomadLandTileAntiFogRange = 2;

        /// <summary>
        /// Float, unlike the integer tile ranges above, so it can hold a half-unit range such as
        /// 0.5.
        /// </summary>
        public const float BorealCollectingRange = 0.5f;

        public const string IllusionaryWarriorAnimationPreset = "illusionary_warrior";
        public const string IllusionaryBorealAnimationPreset = "boreal_illusionary";

        /// <summary>
        /// Enum.GetValues builds a new array on each call, so each list is fetched once here and
        /// shared. Because arrays are mutable, a caller that writes into one changes it for every
        /// other reader.
        /// </summary>
        public static class EnumValues
        {
            /// <summary>
            /// The cast is needed because Enum.GetValues returns a plain Array; the elements come
            /// in ascending order of their underlying values.
            /// </summary>
            public static readonly Rotation[] Rotations = (Rotation[]) Enum.GetValues(typeof(Rotation));
            public static readonly Direction[] Directions = (Direction[]) Enum.GetValues(typeof(Direction));
            public static readonly EnchantCode[] EnchantCodes = (EnchantCode[]) Enum.GetValues(typeof(EnchantCode));
        }

        public static class StatusCodes
        {
            public const string AlleyHeroes = "status_plugin_alley_heroes";
        }

        public static class CooldownCounterIcons
        {
            public const string RestoreUseCount = "cooldown_counter_icons/card_reload";
            public const string CaravanUnload = "cooldown_counter_icons/caravan_unpack";
            public const string TimeToRevenge = "cooldown_counter_icons/time_to_revenge";
            public const string CollectingTreasure = "cooldown_counter_icons/wonders/treasure";
        }

        /// <summary>
        /// The field names differ in suffix, but only the string value matters, and it must match
        /// the key text exactly, case included.
        /// </summary>
        public static class YamlSettingNames
        {
            public const string CommanderCodeSettingsKey = "CommanderCode";
            public const string WeaponCodeSettingsKey = "WeaponCode";
            public const string PotionCode = "PotionCode";
            public const string HealthToRestore = "HealthToRestore";
            public const string AdditionalHolidayPower = "AdditionalHolidayPower";
        }

        public static class EntityModelSettingsKeys
        {
            public const string ZoneRange = "ZoneRange";
            public const string WonderMonsterCodeSettingsKey = "MonsterCode";
            public const string WonderMonstersAmountSettingsKey = "MonstersAmount";
            public const string BuildingModel = "BuildingModel";
        }

        /// <summary>
        /// Key names read from building plugin settings; the nested classes group the keys that
        /// belong to a single plugin.
        /// </summary>
        public static class BuildingPluginSettings
        {
            public const string PerkCode = "PerkCode";
            public const string PerkTemplateCode = "PerkTemplateCode";
            public const string SoulsCount = "SoulsCount";

            public static class GoldForTileDeploy
            {
                public const string GoldPerTile = "GoldPerTile";
                public const string Range = "Range";
            }


            public static class BuffOrxOnCastRune
            {
                public const string Buff = "BuffCode";
            }
        }

        /// <summary>
        /// Each value is a separate event code; two events can only be told apart if their strings
        /// differ.
        /// </summary>
        public static class TutorialEvents
        {
            public const string Corruption = "tutorial_event_corruption";
            public const string OrxCards = "tutorial_event_orx_cards";
            public const string ArabUnlocked = "tutorial_event_arab_unlocked";
            public const string SlavUnlocked = "tutorial_event_slav_unlocked";
            public const string Redraw = "tutorial_event_redraw";
            public const string FirstVault = "tutorial_event_first_vault";
            public const string FirstTileBlocked = "tutorial_event_first_tile_blocked";
            public const string Weather = "tutorial_event_weather";
            public const string FirstWave = "tutorial_event_first_wave";
            public const string FirstRoad = "tutorial_event_first_road";
            public const string Gold = "tutorial_event_gold";
            public const string VaultQuestCompleted = "tutorial_event_vault_quest_completed";
            public const string OrxTakeVillage = "tutorial_event_orx_take_village";
            public const string PlayerTakeVillage1 = "tutorial_event_player_take_village_1";
            public const string PlayerTakeVillage2 = "tutorial_event_player_take_village_2";
            public const string MissionStartsWithAdvisor = "tutorial_event_mission_starts_with_advisor";
            public const string FirstCastle = "tutorial_event_first_castle";
            public const string FirstCamp = "tutorial_event_first_camp";
            public const string FirstHouse = "tutorial_event_first_house";
            public const string FirstLighthouse = "tutorial_event_first_lighthouse";
            public const string MoveCamp = "tutorial_event_move_camp";
            public const string CampUpgrades = "tutorial_event_camp_upgrades";
            public const string Barracks = "tutorial_event_barracks";
            public const string BorealsFirstRun = "tutorial_event_boreals_first_run";
            public const string BorealsFirstBorealHouse = "tutorial_event_boreals_first_boreal_house";
            public const string BorealsShopsAndGold = "tutorial_event_boreals_shops_and_gold";
            public const string BorealsRelicsAndCircles = "tutorial_event_boreals_relics_and_circles";
            public const string BorealsFencesAndVillages = "tutorial_event_boreals_fences_and_villages";
            public const string BorealsProgression = "tutorial_event_boreals_progression";
        }

        /// <summary>
        /// The values use two spellings, a prefixed PascalCase form and a snake_case form; each
        /// must be kept exactly as written, because it is matched as a whole string.
        /// </summary>
        public static class Artifacts
        {
            public const string SmallPouch = "ArtifactSmallPouch";
            public const string GoldStandardCoin = "ArtifactGoldStandardCoin";
            public const string TempestInAJar = "ArtifactTempestInAJar";
            public const string BerserkerAscension = "ArtifactBerserkerAscension";
            public const string ToyCastle = "ArtifactToyCastle";
            public const string MagicMancer = "ArtifactMagicMancer";
            public const string TileMancer = "ArtifactTileMancer";
            public const string Fatigue = "ArtifactFatigue";
            public const string OrxDefenceForDeckReshuffle = "ArtifactOrxDefenceForDeckReshuffle";
            public const string DeathKnightRedirectDamage = "ArtifactDeathKnightRedirectDamage";
            public const string IncreaseWaveIndex = "ArtifactIncreaseWaveIndex";

            public const string NewYearTrees = "ArtifactNewYearTrees";
            public const string SilverAbacus = "artifact_silver_abacus";
            public const string WoodenToys = "artifact_wooden_toys";
        }

        public static class Boreal
        {
            public const string CircleTileCode = "tile_boreal_circle_platform";
        }

        public static class BuffCodes
        {
            public const string MotivationBuff = "buff_motivation";
        }

        /// <summary>
        /// Poison and Commander are bare words, while Motivation uses the buff_group_ prefix;
        /// comparison sees only the string, so each must match its stored code exactly.
        /// </summary>
        public static class BuffGroupCodes
        {
            public const string Poison = "Poison";
            public const string Commander = "Commander";
            public const string Motivation = "buff_group_motivation";
        }

        public static class Perks
        {
            public const string PerkOrxMindSplitUp = "perk_orx_mind_split_up";
            public const string PerkDamageImmune = "perk_damage_immune";

            public const string PerkNeuroRune1 = "perk_rune_neuro";
            public const string PerkNeuroRune2 = "perk_rune_neuro_tier_2";
            public const string PerkNeuroRune3 = "perk_rune_neuro_tier_3";

            public const string PerkDaze = "perk_daze";

            public const string DefenceUnderShieldPerk = "perk_defence_under_shield";
        }

        public static class PerkTemplates
        {
            public const string AddDamageByCastlePartCount = "AddDamageByCastlePartCount";
            public const string AddGoldCapacity = "AddGoldCapacity";

            public const string CombinedStats = "perk_template_combined_stats";

            public const string BastionVoidwalker = "perk_template_bastion_voidwalker";
            public const string Motivation = "perk_template_motivation";
            public const string RecruiterCommander = "perk_template_recruiter";
            public const string Revenge = "perk_template_revenge";
            public const string Fragility = "perk_template_fragility";
            public const string InitialShield = "perk_template_initial_shield";
            public const string Bloodlust = "perk_template_bloodlust";
        }

        /// <summary>
        /// Faction codes as lowercase strings; the SubDefault entries append "_default" to their
        /// base code.
        /// </summary>
        public static class Factions
        {
            /// <summary>
            /// A const string may be null; comparing a faction code to Neutral is therefore a null
            /// check, and string.IsNullOrEmpty treats it as empty.
            /// </summary>
            public const string Neutral = null;
            public const string Medieval = "medieval";
            public const string Arabian = "arabian";
            public const string Asian = "asian";
            public const string Slav = "slav";

            public const string MedievalSubDefault = "medieval_default";
            public const string ArabianSubDefault = "arabian_default";
            public const string SlavSubDefault = "slav_default";
        }

        public static class TranslationKeys
        {
            public const string HolidayDescription = "HolidayDescription";
            public const string PluginHolidaySageDescription = "PluginHolidaySageDescription";
            public const string CircleEffectMultiplierDescription = "CircleEffectMultiplier";
            public const string HolidayPowerTitle = "HolidayPowerTitle";
        }

        public static class Files
        {
            public const string GameDataDirectoryName = "GameData";
            public const string LocalizationDataDirectoryName = "LocalizationData";
            /// <summary>
            /// Joined at compile time into "LocalizationData/Localizations", with a forward slash
            /// whatever the platform.
            /// </summary>
            public const string LocalizationsDirectoryName = LocalizationDataDirectoryName + "/" + "Localizations";
        }

        public static class BuildingTags
        {
            public const string Smallhouse = "Smallhouse";
        }

        /// <summary>
        /// Tag names matched as exact strings; Player, Orx, Monster and MonstersLair each name a
        /// kind of target.
        /// </summary>
        public static class TargetTags
        {
            public const string Player = "Player";
            public const string Orx = "Orx";
            public const string Monster = "Monster";
            public const string MonstersLair = "MonstersLair";
        }
    }
}
