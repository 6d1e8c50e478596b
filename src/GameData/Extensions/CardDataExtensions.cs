/*
 * Card data predicates and upgrade-chain lookups. An upgrade list with one entry or fewer counts
 * as no chain, so such a card is its own first tier.
 */
using Orx.Core.Domain.Cards;
using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Extensions
{
    public static class CardDataExtensions
    {
        /// <summary>
        /// A card qualifies only if it is not an Orx card, appears in the encyclopedia, and is
        /// neither an artifact nor a curse.
        /// </summary>
        public static bool IsFactionOrNeutral(this ICardData cardData)
        {
            return !cardData.IsOrxCard && !cardData.ExcludeFromEncyclopedia &&
                   cardData.CardType != CardType.Artifact && cardData.CardRareType != CardRareType.Curse;
        }

        public static string GetFirstTierCardCode(this ICardData cardData)
        {
            string firstCardCode;
            if (cardData.UpgradeList != null && cardData.UpgradeList.Length > 1)
            {
                firstCardCode = cardData.UpgradeList[0];
            }
            else
            {
                firstCardCode = cardData.Code;
            }

            return firstCardCode;
        }

        /// <summary>
        /// True when there is no chain or the card heads it, matching the cases where
        /// GetFirstTierCardCode returns the card's own code.
        /// </summary>
        public static bool IsFirstTier(this ICardData cardData)
        {
            return cardData.UpgradeList == null || cardData.UpgradeList.Length <= 1 ||
                   cardData.UpgradeList[0] == cardData.Code;
        }
    }
}
