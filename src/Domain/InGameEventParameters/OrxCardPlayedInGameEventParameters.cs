/*
 * Event payload carrying the data of the card that was played, set once at construction.
 */
using Orx.Core.Domain.Cards;

namespace Orx.Core.Domain.InGameEventParameters
{
    public class OrxCardPlayedInGameEventParameters : IInGameEventParameters
    {
        public ICardData CardData { get; }

        public OrxCardPlayedInGameEventParameters(ICardData cardData)
        {
            CardData = cardData;
        }
    }
}
