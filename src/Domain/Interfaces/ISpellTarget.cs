/*
 * Lets a target report whether a card's spell can be cast on it.
 */
using Orx.Core.Domain.Cards;

namespace Orx.Core.Domain.Interfaces
{
    public interface ISpellTarget
    {
        bool CanCastSpell(ICardData cardData);
    }
    
}
