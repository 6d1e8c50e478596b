/*
 * Plain payload naming the code of a card that was unsealed; it implements no event interface.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class CardUnsealedEventArgs
    {
        public string CardCode { get; }
        
        public CardUnsealedEventArgs(string cardCode)
        {
            CardCode = cardCode;
        }
    }
}
