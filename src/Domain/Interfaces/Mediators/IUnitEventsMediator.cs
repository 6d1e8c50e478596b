/*
 * Unit mediator that combines obstacle-collider and reveal callbacks with unit-only ones: dynamic
 * collider toggles, location moves, healing a target, 3D and 2D prefab removal, named effect show
 * or hide, and gaining or losing a contract flag.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IUnitEventsMediator :
        IEntityWithObstacleColliderEventsMediator,
        IInvisibleEntityEventsMediator
    {
        void OnDynamicColliderStatusChanged(bool colliderIsActive);
        void OnLocationChanged(Point location);
        void OnDoctor(IHealInfo healInfo, IHealTarget target);
        void RemovePrefab();
        void RemovePrefab2D();
        void TryDrawEffect(string effectPrefab);
        void HideEffect(string effectPrefab);
        void BecomeContractFlagCarrier();
        void RemoveContractFlag();
    }
}
