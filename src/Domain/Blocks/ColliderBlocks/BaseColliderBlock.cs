/*
 * Tracks whether a unit's obstacle collider is active and reports each real change through a
 * callback. Setting the same value again does nothing, so the callback only sees transitions.
 */
using System;

namespace Orx.Core.Domain.Blocks.ColliderBlocks
{
    public abstract class BaseColliderBlock
    {
        private readonly Action<bool> _obstacleColliderIsActiveChangedAction;
        private bool _obstacleColliderIsActive;

        public bool ObstacleColliderIsActive
        {
            get => _obstacleColliderIsActive;
            protected set
            {
                if (_obstacleColliderIsActive != value)
                {
                    _obstacleColliderIsActive = value;
                    _obstacleColliderIsActiveChangedAction.Invoke(value);
                }
            }
        }

        protected BaseColliderBlock(Action<bool> obstacleColliderIsActiveChangedAction, bool colliderRequired)
        {
            _obstacleColliderIsActiveChangedAction = obstacleColliderIsActiveChangedAction;
            // The initial value is written to the field directly, so construction never fires the
            // callback.
            _obstacleColliderIsActive = colliderRequired;
        }
    }
}
