using System;

namespace Orx.Core.Domain.EventArguments
{
    /// <summary>
    /// Describes a card which was stolen from the hero
    /// </summary>
    public class CardStolenEventArgs : EventArgs
    {
        /// <summary>
        /// Only the id of the stolen card is carried, not the card itself.
        /// </summary>
        public Guid CardGuid { get; }

        public CardStolenEventArgs(Guid cardGuid)
        {
            CardGuid = cardGuid;
        }
    }
}
