/*
 * Root mediator contract; the alive, invisible and damage-effect mediators build on its disposal
 * callback.
 */
namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IBaseEntityEventsMediator
    {
        void OnDisposed();
    }
}
