/*
 * Holds one act's data as read from game data: its code, images for the locked, unlocked and
 * selected states, a title translation, perk codes, integer increments keyed by card rarity, card
 * super type or tier, and crown shop reward codes. It has no logic.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class ActModel
    {
        public int Code { get; set; }

        public string LockImage { get; set; }

        public string UnlockImage { get; set; }

        public string SelectImage { get; set; }

        public string TitleTranslation { get; set; }

        public string[] Perks { get; set; }

        public System.Collections.Generic.Dictionary<Enums.CardRareType, int> RewardRareTypesIncrement { get; set; }

        public System.Collections.Generic.Dictionary<Enums.CardSuperType, int> RewardCardSuperTypesIncrement { get; set; }

        public System.Collections.Generic.Dictionary<Enums.CardRareType, int> RewardOrxRareTypesIncrement { get; set; }

        public System.Collections.Generic.Dictionary<int, int> RewardTiersIncrement { get; set; }

        public string[] CrownShopRewardCodes { get; set; }
    }
}
