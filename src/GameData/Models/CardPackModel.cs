/*
 * Named list of card codes; CardCodes starts as an empty array rather than null.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class CardPackModel
    {
        public string Code { get; set; }
        public string[] CardCodes { get; set; }

        public CardPackModel()
        {
            CardCodes = new string[0];
        }
    }
}
