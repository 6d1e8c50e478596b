/*
 * Alive-entity mediator that is also told when its obstacle collider switches on or off.
 */
namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IEntityWithObstacleColliderEventsMediator : IAliveEntityEventsMediator
    {
        void OnObstacleColliderStatusChanged(bool colliderIsActive);
    }
}
