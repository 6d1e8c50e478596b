using System.Collections.Generic;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Result of unsealing fraction cards; the set is kept as passed in, not copied.
    /// </summary>
    public class UnsealFractionCardResult
    {
        public HashSet<string> UnsealedCards { get; }
        public int FractionIndexOfNextCardUnlockRareType { get; }

        public UnsealFractionCardResult(HashSet<string> unsealedCards, int fractionIndex)
        {
            UnsealedCards = unsealedCards;
            FractionIndexOfNextCardUnlockRareType = fractionIndex;
        }
    }
}
