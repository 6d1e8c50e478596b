/*
 * Located entity that supplies a multiplier, given as a percent, for sage holidays.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Observers
{
    public interface ISageHolidayProvider: IEntity, IEntityWithLocation
    {
        float GetMultiplierPercent();
    }
}
