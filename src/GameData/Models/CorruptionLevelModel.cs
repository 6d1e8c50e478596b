/*
 * Data record for one corruption level: its level number, title and description translations and
 * image, a minimum and maximum perk count with a pool of perk codes, and dictionaries of
 * increments for reward tiers, card rarities, card super types and RewardOrxRareTypesIncrement.
 * Holds no logic.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class CorruptionLevelModel
    {
        public int Level { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
       
        public int MinPerkCount { get; set; }
        public int MaxPerkCount { get; set; }
        
        public string[] PerkCodes { get; set; }
        public Dictionary<int, int> RewardTiersIncrement { get; set; }
        public Dictionary<CardRareType, int> RewardRareTypesIncrement { get; set; }
        public Dictionary<CardSuperType, int> RewardCardSuperTypesIncrement { get; set; }
        public Dictionary<CardRareType, int> RewardOrxRareTypesIncrement { get; set; }
    }
}
