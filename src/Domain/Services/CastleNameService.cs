/*
 * Name source that draws shuffled names from the "CastleNames" localization entry.
 */
namespace Orx.Core.Domain.Services
{
    public class CastleNameService : BaseNameService
    {
        private const string CastleNamesLocalizationKey = "CastleNames";

        public CastleNameService(RandomService randomService) : base(randomService, CastleNamesLocalizationKey)
        {
        }
    }
}
