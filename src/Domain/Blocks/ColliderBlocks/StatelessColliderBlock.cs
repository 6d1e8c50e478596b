/*
 * Ties the obstacle collider to destruction and restoration: destroying turns it off and restoring
 * turns it on. Each call fires the base callback only when the value actually changes.
 */
using System;

namespace Orx.Core.Domain.Blocks.ColliderBlocks
{
    public class StatelessColliderBlock : BaseColliderBlock
    {
        public StatelessColliderBlock(Action<bool> obstacleColliderIsActiveChangedAction, bool colliderRequired)
            : base(obstacleColliderIsActiveChangedAction, colliderRequired)
        {
            // Do nothing
        }

        public void OnDestroyed()
        {
            ObstacleColliderIsActive = false;
        }

        public void OnRestored()
        {
            ObstacleColliderIsActive = true;
        }
    }
}
