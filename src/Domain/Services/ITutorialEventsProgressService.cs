/*
 * Adds to reveal progress a passed check and a pass call for each item code.
 */
namespace Orx.Core.Domain.Services
{
    public interface ITutorialEventsProgressService : IRevealProgressService
    {
        bool IsPassed(string itemCode);
        void Pass(string itemCode);
    }
}
