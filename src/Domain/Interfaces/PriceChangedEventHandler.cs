/*
 * Argument-less handler signature for price changes, so subscribers read the price themselves.
 */
namespace Orx.Core.Domain.Interfaces
{
    public delegate void PriceChangedEventHandler();
}
