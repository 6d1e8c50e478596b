/*
 * Holiday observer that exposes its mission perk holiday providers as an observer collection.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Observers
{
    public interface IMissionPerkHolidayObserver: IHolidayObserver
    {
        ObserverCollection<IMissionPerkHolidayProvider> Providers { get; }
    }
}
