/*
 * Strategy that refuses both playing and targeting; the factory returns its single shared instance
 * for cards with a universal card tag.
 */
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class UnplayableSpellPlayStrategy : ISpellPlayStrategy
    {
        /// <summary>
        /// Reports DoNothing because no real spell type applies.
        /// </summary>
        public SpellType SpellType => SpellType.DoNothing;

        public bool CanPlay(ICardData cardData)
        {
            return false;
        }

        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity)
        {
            return false;
        }
    }
}
