/*
 * Name source that draws shuffled names from the "BorealNames" localization entry.
 */
namespace Orx.Core.Domain.Services
{
    public class BorealNameService : BaseNameService
    {
        private const string CastleNamesLocalizationKey = "BorealNames";

        public BorealNameService(RandomService randomService) : base(randomService, CastleNamesLocalizationKey)
        {
        }
    }
}
