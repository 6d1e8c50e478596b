/*
 * Turns the sage holiday providers into one relic multiplier and pushes it to every circle
 * platform on each recalculation.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Observers
{
    public class SageHolidayObserver : BaseHolidayObserver<ISageHolidayProvider>, ISageHolidayObserver
    {
        private readonly ICircleService _circleService;

        public SageHolidayObserver(MissionMessenger missionMessenger, ICircleService circleService)
            : base(missionMessenger)
        {
            _circleService = circleService;
        }

        protected override void Recalculate()
        {
            // Starts at 1 and adds each provider's percent divided by 100: providers of 10 and 25
            // give 1.35, and no providers resets the platforms to 1.
            float multiplier = 1.0f;
            int providersCount = Providers.Entities.Count;
            for (int i = 0; i < providersCount; i++)
            {
                ISageHolidayProvider provider = Providers.Entities[i];

                multiplier += provider.GetMultiplierPercent() / 100.0f;
            }

            foreach (KeyValuePair<Common.Point, CirclePlatform> pair in _circleService.CirclePlatforms)
            {
                pair.Value.UpdateAdditionalRelicMultiplier(multiplier);
            }
        }
    }
}
