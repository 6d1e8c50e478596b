/*
 * Holds one gold generator that callers can both read and replace.
 */
namespace Orx.Core.Domain.Services
{
    public interface ISilverAbacusService
    {
        GoldGenerator GoldGenerator { get; set; }
    }
}
