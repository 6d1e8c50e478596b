/*
 * Extends a card with a play price, playability, temporary-tier and universal-model flags, and
 * argument-less events for price, remaining-use and playability changes.
 */
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Interfaces
{
    public interface IPlayableCard : ICard
    {
        PlayPriceContainer PlayPrice { get; }
        bool CanPlay { get; }
        bool IsRandomInHandCardModelForUniversalCardActive { get; }
        bool HasTemporaryTier { get; }

        event PlayPriceChangedEventHandler OnPlayPriceChanged;
        event UseCountLeftChangedEventHandler OnUseCountLeftChanged;
        event CanPlayChangedEventHandler OnCanPlayChanged;
    }
}
