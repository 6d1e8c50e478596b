/*
 * Declares a collider block that receives state changes, restore and destroy notices, and reports
 * whether its obstacle collider is active.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks.ColliderBlocks
{
    public interface IOrxColliderBlock
    {
        bool ObstacleColliderIsActive { get; }

        void OnStateChanged(IState state);
        void OnRestored();
        void OnDestroyed();
    }
}
