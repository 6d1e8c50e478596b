/*
 * Declares a spell-play strategy tied to one SpellType. It checks whether a card can be played at
 * all and whether it can be played on a given entity.
 */
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Repositories;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public interface ISpellPlayStrategy
    {
        bool CanPlay(ICardData cardData);

        bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity);
        SpellType SpellType { get; }
    }
}
