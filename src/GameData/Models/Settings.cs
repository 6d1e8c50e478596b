/*
 * Holds global game tuning values as plain settable properties, grouped by topic: seasonal date
 * windows, redraw limits, camera, audio and option defaults, search rates, reward weights, game
 * speeds, demo flags, crown costs, lighting and wonders. The class has no constructor, and
 * Validate has an empty body. Every value therefore keeps its type default (0, false or null)
 * until something assigns it. No range, pairing or code reference is checked here.
 */
using System;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class Settings
    {
        /// <summary>
        /// Each season is given by a separate start day and end day. This class neither ties the
        /// two together nor compares their order.
        /// </summary>
        public DayMonthModel HalloweenStartDay { get; set; }
        public DayMonthModel HalloweenEndDay { get; set; }
        public DayMonthModel NewYearStartDay { get; set; }
        public DayMonthModel NewYearEndDay { get; set; }

        /// <summary>
        /// A flag stored beside the redraw limit. If MaxRedrawCount is never assigned, it stays 0.
        /// </summary>
        public bool CheckRedrawCount { get; set; }
        public int MaxRedrawCount { get; set; }

        /// <summary>
        /// The lower and upper bounds of the orthographic size are kept as two floats, and this
        /// class never compares them.
        /// </summary>
        public float MinOrthographicSize { get; set; }
        public float MaxOrthographicSize { get; set; }
        /// <summary>
        /// Properties ending in Sec hold durations in seconds, the same suffix used throughout this
        /// class.
        /// </summary>
        public float PhaseLengthSec { get; set; }
        public float GoldFrequencySec { get; set; }

        /// <summary>
        /// Start values for the three volume channels. They are plain floats with no clamping here.
        /// </summary>
        public float DefaultMasterVolumeValue { get; set; }
        public float DefaultSoundVolumeValue { get; set; }
        public float DefaultMusicVolumeValue { get; set; }
        /// <summary>
        /// The indicator focus speed, tooltip scale, card scale and damage-text zoom each have a
        /// default plus a Min/Max pair. The default is not forced into its range here.
        /// </summary>
        public float SecondsTillResurrection { get; set; }
        public float DefaultIndicatorFocusSpeed { get; set; }
        public float IndicatorSpeedFocusMin { get; set; }
        public float IndicatorSpeedFocusMax { get; set; }
        public float DefaultAdditionalTooltipScale { get; set; }
        public float AdditionalTooltipScaleMin { get; set; }
        public float AdditionalTooltipScaleMax { get; set; }
        public float DefaultAdditionalCardScale { get; set; }
        public float AdditionalCardScaleMin { get; set; }
        public float AdditionalCardScaleMax { get; set; }
        public float DefaultZoomDamageText { get; set; }
        public float MinZoomForShowDamageText { get; set; }
        public float MaxZoomForShowDamageText { get; set; }
        /// <summary>
        /// The Default* booleans are initial option values and are false when unset.
        /// </summary>
        public bool DefaultShowIndicatorValue { get; set; }
        public bool DefaultPauseOnHoverCard { get; set; }
        public bool DefaultFullStopGameOnPlayerPause { get; set; }
        public bool DefaultEnableLowGraphics { get; set; }
        public bool DefaultEnableVsync { get; set; }
        /// <summary>
        /// These strings name other game data entries by code. Nothing here looks them up, so an
        /// unknown code is not caught by this class.
        /// </summary>
        public string MainCampaignCode { get; set; }
        public string DefaultFractionCode { get; set; }
        /// <summary>
        /// An array of clan codes that can be null if it is never assigned.
        /// </summary>
        public string[] DefaultOrxClanCodes { get; set; }
        public string TestMedievalCampaignCode { get; set; }
        public string TestArabianCampaignCode { get; set; }
        public string TestSlavCampaignCode { get; set; }
        public string StartBulletCode { get; set; }
        public int StartGold { get; set; }
        public bool RestoreForGold { get; set; }
        /// <summary>
        /// The Obsolete attribute makes the compiler warn at every use. The property can still be
        /// read and written.
        /// </summary>
        [Obsolete] public int BuildingRestoreCost { get; set; }
        /// <summary>
        /// How often each kind of unit searches for a target, in seconds.
        /// </summary>
        public float TowerTargetSearchRateSec { get; set; }
        public float WarriorTargetSearchRateSec { get; set; }
        public float OrxTargetSearchRateSec { get; set; }
        public float BorealTargetSearchRateSec { get; set; }
        public float BorealShopSearchRateSec { get; set; }
        public float RevealObserverUpdateRateSec { get; set; }
        public float ResurrectLifeRegenCooldownSec { get; set; }
        public float DefaultFogOpenSize { get; set; }
        public float WavePathRefreshLoopTimeSec { get; set; }
        /// <summary>
        /// Unitless ratios and multipliers for poison and chain hits. ChainHitLeapRange is a
        /// distance, not a factor.
        /// </summary>
        public float AttackRpmToPoisonRpmRatio { get; set; }
        public float ChainHitNextStrikeMultiplier { get; set; }
        public float ChainHitConvertAttackRmpToSpeedMultiplier { get; set; }
        public float ChainHitLeapRange { get; set; }
        public bool ShowCorruptionProgressBars { get; set; }

        /// <summary>
        /// The starting card weight, the per-use, per-other-reward and per-select reductions, and
        /// the minimum weight are separate ints. The weight arithmetic happens outside this class.
        /// </summary>
        public int RewardStartingCardWeight { get; set; }
        public int RewardReduceWeightPerUse { get; set; }
        public int RewardReduceWeightPerUseInOtherReward { get; set; }
        public int RewardReduceWeightPerSelect { get; set; }
        public int RewardMinWeight { get; set; }

        public bool WaveRewardEnabled { get; set; }
        /// <summary>
        /// Codes of the reward entries used by default. WaveRewardEnabled sits beside them as a
        /// flag.
        /// </summary>
        public string DefaultWaveRewardCode { get; set; }
        public string DefaultMissionRewardCode { get; set; }
        public string DefaultOrxCardRewardCode { get; set; }

        /// <summary>
        /// The array order is itself data, the unlock sequence. It is kept exactly as given and
        /// never sorted.
        /// </summary>
        public Enums.CardRareType[] OrderOfRareTypeUnlock { get; set; }

        public float AmbientToSuspenseSwitchTimeSec { get; set; }
        public float SuspenseToBattleSwitchTimeSec { get; set; }
        public float BattleToAmbientSwitchTimeSec { get; set; }

        /// <summary>
        /// Time-scale values for each speed state, from stopped through triple speed.
        /// </summary>
        public float GameSpeedStop { get; set; }
        public float GameSpeedPause { get; set; }
        public float GameSpeedUiPause { get; set; }
        public float GameSpeedX1 { get; set; }
        public float GameSpeedX2 { get; set; }
        public float GameSpeedX3 { get; set; }
        public float RoadAlarmRadius { get; set; }
        public int MoveCampOnRoadPrice { get; set; }
        public bool LevelUpEnabled { get; set; }
        public int MaxWarriorCountInCamp { get; set; }
        public float BarracksUnitSpawnTimeSec { get; set; }
        /// <summary>
        /// Fire counts, with separate small and big values for the LD and HD variants.
        /// </summary>
        public int Effect_LD_SmallFireCount { get; set; }
        public int Effect_LD_BigFireCount { get; set; }
        public int Effect_HD_SmallFireCount { get; set; }
        public int Effect_HD_BigFireCount { get; set; }
        /// <summary>
        /// Castle rune slot count, sprite alpha and the two slot sizes.
        /// </summary>
        public int CastleAdditionalRuneSlotCount { get; set; }
        public float CastleSpriteAlpha { get; set; }
        public float CastleRuneSlotSize { get; set; }
        public float CastleRuneSlotHexSize { get; set; }

        /// <summary>
        /// Each of the vault and village pairs has an animation length and an integer void range.
        /// </summary>
        public float OpenVaultAnimationSec { get; set; }
        public int VaultVoidRange { get; set; }

        public float CaptureVillageAnimationSec { get; set; }
        public int VillageVoidRange { get; set; }

        public float DamageView_HealthBarLifeTimeSec { get; set; }

        public float TimeChangeSpeedDaySec { get; set; }
        public float TimeChangeSpeedNightSec { get; set; }

        /// <summary>
        /// A min and a max bound on the random thunder timer, in seconds.
        /// </summary>
        public float ThunderRandomTimerMinSec { get; set; }
        public float ThunderRandomTimerMaxSec { get; set; }

        public int BaseArrowCount { get; set; }

        /// <summary>
        /// The camera step and scroll time used by the pause/play camera, then the speed ramp and
        /// zoom values.
        /// </summary>
        public float Pause_Play_CameraSizeStep { get; set; }
        public float Pause_Play_CameraTimeScrollSec { get; set; }

        public float CameraStartSpeed { get; set; }
        public float CameraMaxSpeed { get; set; }
        public float CameraUpSpeedTime { get; set; }
        public float CameraDownSpeedTime { get; set; }
        public float CameraZoomSpeed { get; set; }
        public float CameraZoomScrollMultiplier { get; set; }
        public float CameraDownZoomSpeedTime { get; set; }

        /// <summary>
        /// Link strings and a button flag. These are stored only as strings here, with no format
        /// check.
        /// </summary>
        public string AddToWishlistUrl { get; set; }
        public bool WishlistButtonEnabled { get; set; }
        public string GoToDiscordUrl { get; set; }

        /// <summary>
        /// Demo and card-unlock switches. DemoResetTimeSec is an integer number of seconds.
        /// </summary>
        public bool IsDemo { get; set; }
        public bool DemoAllMedievalCards { get; set; }
        
        public bool WithAllBorealCards { get; set; }

        public bool DemoResetEnabled { get; set; }
        public int DemoResetTimeSec { get; set; }

        public bool HideTutorial { get; set; }

        public float LogoViewDelaySec { get; set; }
        public float FadeScreenTimeSec { get; set; }
        /// <summary>
        /// A percentage stored as a float. Whether it is on a 0–1 or 0–100 scale is not fixed by
        /// this class.
        /// </summary>
        public float BasicEmptyTilePercent { get; set; }

        public bool EnableDrawCardOnPlayCard { get; set; }
        public int RedrawWaveSpawnPenaltyStartValue { get; set; }
        /// <summary>
        /// Nullable, so a missing maximum (null) is distinct from a maximum of 0. The start value
        /// and increment are plain ints.
        /// </summary>
        public Nullable<int> RedrawWaveSpawnPenaltyMaxValue { get; set; }
        public int RedrawWaveSpawnPenaltyIncrement { get; set; }

        public bool DiscardCardOnDiscardDeck { get; set; }

        /// <summary>
        /// Starting and maximum corruption values, both ints.
        /// </summary>
        public int StartCorruptionValue { get; set; }
        public int MaxCorruptedValue { get; set; }
        public string DefaultTowerCode { get; set; }

        public string PatchNotesUrl { get; set; }
        public bool CheatsEnabled { get; set; }
        public string SteamDiscussionUrl { get; set; }
        public string BugReportFormUrl { get; set; }

        public string MainMenuDecorationsImageHalloween { get; set; }
        public string MainMenuDecorationsImageNewYear { get; set; }

        /// <summary>
        /// Mission experience and crown amounts, the crown costs of deck changes, and the crown
        /// cost per card rarity.
        /// </summary>
        public int DefaultMissionExperience { get; set; }

        public int CrownsCountOnStartCampaign { get; set; }

        public int CrownsRewardForMission { get; set; }
        public int RemoveCardFromDeckCrownsCost { get; set; }
        public int DefaultChangeCorruptionCrownsCost { get; set; }

        public int CommonCardCrownsCost { get; set; }
        public int RareCardCrownsCost { get; set; }
        public int LegendaryCardCrownsCost { get; set; }

        /// <summary>
        /// Night light intensity and its transition times. The two building-light values are
        /// percentages of the transition.
        /// </summary>
        public float GlobalLightNightIntensity { get; set; }
        public float ToDayIntensityChangeTimeSec { get; set; }
        public float ToNightIntensityChangeTimeSec { get; set; }
        public float BuildingLightOnNightTransitionPercent { get; set; }
        public float BuildingLightOffDayTransitionPercent { get; set; }

        /// <summary>
        /// How many wonders exist at start, plus a min/max tile distance for where they spawn.
        /// </summary>
        public int InitialWondersCount { get; set; }
        public int WonderSpawnDistanceFromTileMin { get; set; }
        public int WonderSpawnDistanceFromTileMax { get; set; }

        /// <summary>
        /// A float conversion ratio, so fractional results are possible.
        /// </summary>
        public float SoulsToGoldRatio { get; set; }

        public int BorealUnitMaxPotionCount { get; set; }

        public float BossBugProtectionDelayTime { get; set; }

        /// <summary>
        /// Unlike the entity models, this method takes no IGameDataManager, because Settings
        /// implements no IEntityModel interface. Its body is empty.
        /// </summary>
        public void Validate()
        {
        }
    }
}
