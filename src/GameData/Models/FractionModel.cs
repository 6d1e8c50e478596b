/*
 * Serializable data record for one fraction, with no logic. It holds localisation keys for the
 * fraction's texts, the card codes given at the start of a first run, a default campaign code, and
 * nested SubFractionModel records. It also holds image names for main menus, selection background,
 * card faces, mission results and leaderboards, plus a numeric FactionFmodId and an InDevelopment
 * flag. Every property is a plain get/set with no default assigned.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class FractionModel
    {
        public string Code { get; set; }
        public string DescriptionKey { get; set; }
        public string TitleKey { get; set; }
        public string PerkInfoKey { get; set; }
        public string PerkUnlockInfoKey { get; set; }
        public string UnlockDescriptionKey { get; set; }
        public string DefaultFractionCampaign { get; set; }
        public string[] FirstRunStartCardCodes { get; set; }
        public string ImagePerkName { get; set; }
        public string ImageHeroName { get; set; }
        public string AdviserIconName { get; set; }
        public SubFractionModel[] SubFractions { get; set; }
        public string MainMenuKingImage { get; set; }
        public string MainMenuKingNewYearImage { get; set; }
        public string SelectMenuBackgroundImage { get; set; }
        public bool InDevelopment { get; set; }
        public int FactionFmodId { get; set; }
        public string CardBottomImage { get; set; }
        public string CardBackImageCode { get; set; }
        public string MissionWindowWinImage { get; set; }
        public string MissionWindowNeutralImage { get; set; }
        public string MissionWindowLoseImage { get; set; }
        public string LeaderboardsGlobalImage { get; set; }
        public string LeaderboardsFriendsImage { get; set; }
    }
}
