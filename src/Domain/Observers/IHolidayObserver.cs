/*
 * Observer base whose only operation asks for its cache to be reset.
 */
namespace Orx.Core.Domain.Observers
{
    public interface IHolidayObserver
    {
        void RequestCacheReset();
    }
}
