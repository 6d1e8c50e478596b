/*
 * Collider block that keeps the obstacle collider on while the unit is fighting or chasing and off
 * otherwise, recomputing from both flags on each state change.
 */
namespace Orx.Core.Domain.Blocks.ColliderBlocks
{
    using System;

    public class WarriorColliderBlock : BaseColliderBlock
    {
        bool _isInFightingState;
        bool _isInChasingState;

        public WarriorColliderBlock(Action<bool> obstacleColliderIsActiveChangedAction, bool isInFightingState, bool isInChasingState) : base(obstacleColliderIsActiveChangedAction, IsColliderRequired(isInFightingState, isInChasingState))
        {
            _isInFightingState = isInFightingState;
            _isInChasingState = isInChasingState;
        }

        public void OnStateChanged(bool isInFightingState, bool isInChasingState)
        {
            _isInFightingState = isInFightingState;
            _isInChasingState = isInChasingState;
            ObstacleColliderIsActive = IsColliderRequired(_isInFightingState, _isInChasingState);
        }

        private static bool IsColliderRequired(bool isInFightingState, bool isInChasingState)
        {
            // Non-short-circuit OR gives the same result as || here, since both operands are plain
            // bools.
            return isInFightingState | isInChasingState;
        }
    }
}
