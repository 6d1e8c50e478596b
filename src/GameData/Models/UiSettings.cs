/*
 * Holds UI tuning values as plain settable properties grouped by screen element: card sizes and
 * lerp speeds for hand, windows, viewer and story pages, plus camera animation, preview cards,
 * wave indicators, tooltips, minimap, outlines, speech, icons, encyclopedia colors, the in-game
 * log, the screen card container, circle sprites and deck reshuffle. The class has no constructor
 * or validation. Numbers default to 0 and every array, list, dictionary and color model is null
 * until assigned.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class UiSettings
    {
        public string[] Tips { get; set; }

        public float EndMissionAnimationTimeSec { get; set; }

        /// <summary>
        /// Each card context keeps a standard size and a select size as separate floats, the scales
        /// used at rest and when chosen.
        /// </summary>
        public float CardStandardSize { get; set; }
        public float CardSelectSize { get; set; }
        // for window
        public float WindowStandartCardSize { get; set; }
        public float WindowSelectCardSize { get; set; }
        /// <summary>
        /// Lerp speeds are plain floats, and this class applies no bounds to them.
        /// </summary>
        public float WindowCardScaleLerpSpeed { get; set; }
        public float CrownShopWindowStandartCardSize { get; set; }
        public float CrownShopWindowSelectCardSize { get; set; }
        // for WindowCardViewer
        public float WindowViewerStandardCardOverlap { get; set; }
        public float WindowViewerSelectCardExtraWidth { get; set; }
        public float WindowViewerCardLerpSpeed { get; set; }
        // for story page entry
        public float StoryPageEntryCardStandardSize { get; set; }
        public float StoryPageEntryCardSelectSize { get; set; }
        public float StoryPageEntryCardScaleLerpSpeed { get; set; }

        // Camera config
        public float CameraFlyAnimationSpeed { get; set; }
        public float CameraZoomAnimationTime { get; set; }

        /// <summary>
        /// The shifts are applied to a selected card, with separate vertical and horizontal values.
        /// </summary>
        public float CardSelectedVerticalShift { get; set; }
        public float CardSelectedHorizontalShift { get; set; }

        // hand card config
        public float HandCardOffsetX { get; set; }
        public float HandCardOffsetY { get; set; }
        public float HandCardOffsetZRotate { get; set; }
        public float HandCardStandardSize { get; set; }
        public float HandCardSelectSize { get; set; }
        public float HandCardLerpSpeed { get; set; }
        public float CardSwitchZoneY { get; set; }

        //! preview card config
        public float OffsetYPosPreviewCard { get; set; }

        public float CustomStartScalePreviewCard { get; set; }
        public float CustomSelectScalePreviewCard { get; set; }
        public float SecondsToHidePreviewCard { get; set; }
        public float CustomScaleLogCardPreview { get; set; }

        // card effect
        public float CardEffectSpawnCardDelaySec { get; set; }
        public float CardEffectEndScaleValue { get; set; }
        public float CardEffectFlyTimeToDisCardDeckSec { get; set; }

        // timer "generic"
        public int WaveScreenIndicatorTimeShiftSec { get; set; }
        
        /// <summary>
        /// The start and end sizes of the timer text are stored separately.
        /// </summary>
        public float WaveScreenIndicatorTimerTextStartSize { get; set; }
        public float WaveScreenIndicatorTimerTextEndSize { get; set; }

        public float WaveViewerIndicatorStartingMovementSec { get; set; }
        public float WaveViewerIndicatorEndingMovementSec { get; set; }

        /// <summary>
        /// A tooltip delay and a cursor offset used in mouse mode.
        /// </summary>
        public float TooltipsVictimDelaySec { get; set; }
        public float TooltipMouseModeCursorOffset { get; set; }

        public string InfoHiddenModImage { get; set; }

        // minimap
        public float MiniMapStartTileScale { get; set; }

        public int MiniMapFullFillRadius { get; set; }
        public int MiniMapAdditionalRadiusOffset { get; set; }

        // outline
        public Color32DataModel OutlineSelectableItemColor { get; set; }
        public Color32DataModel OutlineNotSelectableItemColor { get; set; }

        // Speech
        public float SpeechAnimationTime { get; set; }
        public float SpeechScaleAnimationTime { get; set; }

        // Deck Viewer
        public string AnotherFactionCardBackImage { get; set; }

        // DamageHub
        public string RedCorruptionIcon { get; set; }
        public string HealthIcon { get; set; }
        public string DamageIcon { get; set; }
        public string RuneSlotsIcon { get; set; }
        public string RangeIcon { get; set; }
        public string AttackSpeedIcon { get; set; }
        public string DefenceIcon { get; set; }
        public string DefencePenetrationIcon { get; set; }

        // Encyclopedia view
        public Color32DataModel EncyclopediaDarkRedColor { get; set; }
        public Color32DataModel EncyclopediaMediumRedColor { get; set; }
        public Color32DataModel EncyclopediaBrightRedColor { get; set; }
        public Color32DataModel EncyclopediaDarkGreenColor { get; set; }
        public Color32DataModel EncyclopediaMediumGreenColor { get; set; }
        public Color32DataModel EncyclopediaBrightGreenColor { get; set; }

        /// <summary>
        /// The list order is the table column order and is used as stored.
        /// </summary>
        public List<ElementCode> EncyclopediaElementsTableOrder { get; set; }

        public string EncyclopediaEmptyLoreTextPaste { get; set; }
        
        // Lose campaign view
        public string LoseCampaignCardImagePath { get; set; }

        // Log in game
        public float InGameLogSecondsToShow { get; set; }
        public float InGameLogSecondsToFadeIn { get; set; }
        public float InGameLogSecondsToFadeOut { get; set; }
        public int MaxInGameLogsAmount { get; set; }
        public Color32DataModel InGameLogDefaultImportanceColor { get; set; }
        public Color32DataModel InGameLogMediumImportanceColor { get; set; }
        public Color32DataModel InGameLogHighImportanceColor { get; set; }

        public bool DefaultEnableCardTileBordersHint { get; set; }

        // Screen card container
        public float ScreenCardContainerOffsetX { get; set; }
        public float ScreenCardContainerOffsetY { get; set; }
        public float ScreenCardContainerOffsetZRotate { get; set; }
        public float ScreenCardContainerScale { get; set; }
        public float ScreenCardContainerSpeed { get; set; }

        public float OrxScreenCardContainerPreviewTimeSec { get; set; }
        public float PlayerScreenCardContainerPreviewTimeSec { get; set; }
        public float ScreenCardContainerFlyTimeToTarget { get; set; }
        public float ScreenCardContainerSkipDelay { get; set; }

        // HexCircle
        public Dictionary<BiomeCode, string[]> CirclePlatformSprites { get; set; }

        // Reshuffle cards
        public int ReshuffleDeckCardCount { get; set; }
        public float ReshuffleDeckCardFlyTime { get; set; }
        public float ReshuffleDeckCardOffset { get; set; }
    }
}
