/*
 * Callbacks an alive entity's mediator receives on restore, resurrection, destruction, forced
 * destruction and healing.
 */
namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IAliveEntityEventsMediator : IBaseEntityEventsMediator
    {
        void OnRestored();
        void OnResurrected();
        void OnDestroyed();
        void OnForceDestroyed();
        void OnHealed();
    }
}
