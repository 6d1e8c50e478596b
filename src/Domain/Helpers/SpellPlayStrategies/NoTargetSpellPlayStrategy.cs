/*
 * Strategy for spells with no spawn targets: always playable, never aimed at an entity. The
 * factory creates it when a spell has no dedicated strategy and an empty or null target list.
 */
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class NoTargetSpellPlayStrategy : ISpellPlayStrategy
    {
        public SpellType SpellType { get; }

        public NoTargetSpellPlayStrategy(SpellModel spellModel)
        {
            SpellType = spellModel.SpellType;
        }

        public bool CanPlay(ICardData cardData)
        {
            return true;
        }

        /// <summary>
        /// Rejects every entity, so a card using this strategy cannot be dropped onto a target.
        /// </summary>
        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity)
        {
            return false;
        }
    }
}
