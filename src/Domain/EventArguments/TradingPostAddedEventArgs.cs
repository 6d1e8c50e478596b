/*
 * Carries the trading post that was added, fixed at construction as ITradingPost.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class TradingPostAddedEventArgs
    {
        public ITradingPost TradingPost { get; }

        public TradingPostAddedEventArgs(ITradingPost tradingPost)
        {
            TradingPost = tradingPost;
        }
    }
}
