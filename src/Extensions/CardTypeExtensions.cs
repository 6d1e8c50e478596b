/*
 * Classifies card types. ToSuperType folds them into four super types and throws for any type it
 * doesn't list, while the two predicates test fixed sets and never throw.
 */
using System;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Extensions
{
    public static class CardTypeExtensions
    {
        public static CardSuperType ToSuperType(this CardType cardType)
        {
            switch (cardType)
            {
                case CardType.Tile:
                    return CardSuperType.Tile;
                case CardType.Spawn:
                case CardType.Rune:
                case CardType.Spell:
                case CardType.Tower:
                case CardType.AllTower: 
                case CardType.Weapon:
                case CardType.Dictate: 
                case CardType.Commander: 
                    return CardSuperType.Spell;
                case CardType.Artifact:
                    return CardSuperType.Artifact;
                case CardType.Adviser:
                    return CardSuperType.Adviser;
                default:
                    throw new ArgumentOutOfRangeException(nameof(cardType), cardType, null);
            }
        }

        /// <summary>
        /// Narrower than the Spell super type: Spawn, Rune, Tower and AllTower map to
        /// CardSuperType.Spell yet return false here.
        /// </summary>
        public static bool IsSpell(this CardType cardType)
        {
            return cardType == CardType.Spell || cardType == CardType.Commander || cardType == CardType.Dictate || cardType == CardType.Weapon;
        }

        /// <summary>
        /// The same set as IsSpell minus Spell itself, so every camp upgrade also counts as a
        /// spell.
        /// </summary>
        public static bool IsCampUpgrade(this CardType cardType)
        {
            return cardType == CardType.Weapon || cardType == CardType.Commander || cardType == CardType.Dictate;
        }
    }
}
