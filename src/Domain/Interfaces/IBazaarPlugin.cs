/*
 * Extends the trading-post plugin contract with one integer property, SilverOnUnloadAmount.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IBazaarPlugin : ITradingPostPlugin
    {
        int SilverOnUnloadAmount { get; }
    }
}
