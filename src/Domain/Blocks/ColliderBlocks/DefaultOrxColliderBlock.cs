/*
 * Collider block for ordinary units: the collider starts on when the unit is alive, turns on when
 * the unit is restored and off when it is destroyed, and ignores state changes.
 */
namespace Orx.Core.Domain.Blocks.ColliderBlocks
{
    using System;
    using Interfaces;

    public class DefaultOrxColliderBlock : BaseColliderBlock, IOrxColliderBlock
    {
        public DefaultOrxColliderBlock(Action<bool> obstacleColliderIsActiveChangedAction, bool isAlive) : base(obstacleColliderIsActiveChangedAction, isAlive)
        {
        }

        public void OnStateChanged(IState state)
        {
        }
        
        public void OnRestored()
        {
            ObstacleColliderIsActive = true; 
        }

        public void OnDestroyed()
        {
            ObstacleColliderIsActive = false; 
        }
    }
}
