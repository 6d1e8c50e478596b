/*
 * Holiday observer that exposes its sage holiday providers as an observer collection.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Observers
{
    public interface ISageHolidayObserver : IHolidayObserver
    {
        ObserverCollection<ISageHolidayProvider> Providers { get; }
    }
}
