/*
 * Event payload carrying two card models, the adviser card and the card it added, both set once at
 * construction and read-only afterwards.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.InGameEventParameters
{
    public class AdviserPlayCardInGameEventParameters : IInGameEventParameters
    {
        public CardModel AdviserModel { get; }
        public CardModel AddedCardModel { get; }
        
        public AdviserPlayCardInGameEventParameters(CardModel adviser, CardModel addedCard)
        {
            AdviserModel = adviser;
            AddedCardModel = addedCard;
        }
    }
}
