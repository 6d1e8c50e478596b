/*
 * Holds a settable GoldGenerator reference behind ISilverAbacusService.
 */
namespace Orx.Core.Domain.Services
{
    public class SilverAbacusService : ISilverAbacusService
    {
        #region Generators

        public GoldGenerator GoldGenerator { get; set; }

        #endregion
    }
}
