/*
 * Decides whether a unit's obstacle collider is on: it is needed while fighting, or while chasing
 * a target whose TargetType is Attack. State changes recompute it at once. Target changes are
 * taken only while chasing, so outside chasing a newer target is not recorded until the next
 * OnStateChanged.
 */
namespace Orx.Core.Domain.Blocks.ColliderBlocks
{
    using System;

    public class BorealColliderBlock : BaseColliderBlock
    {
        private bool _isInFightingState;
        private bool _isInChasingState;
        private TargetInfo _targetInfo;

        /// <summary>
        /// The static check works from the arguments because the base constructor needs the initial
        /// value before the fields are set.
        /// </summary>
        public BorealColliderBlock(Action<bool> obstacleColliderIsActiveChangedAction, bool isInFightingState, bool isInChasingState, TargetInfo targetInfo) : base(obstacleColliderIsActiveChangedAction, IsColliderRequired(isInFightingState, isInChasingState, targetInfo))
        {
            _isInFightingState = isInFightingState;
            _isInChasingState = isInChasingState;
            _targetInfo = targetInfo;
        }

        public void OnStateChanged(bool isInFightingState, bool isInChasingState, TargetInfo targetInfo)
        {
            _isInFightingState = isInFightingState;
            _isInChasingState = isInChasingState;
            _targetInfo = targetInfo;
            RecalculateColliderIsActive();
        }

        public void OnTargetChanged(TargetInfo targetInfo)
        {
            // Skips the recompute when not chasing, or when the new target is not different by the
            // != comparison.
            if (_isInChasingState && _targetInfo != targetInfo)
            {
                _targetInfo = targetInfo;
                RecalculateColliderIsActive();
            }
        }

        private void RecalculateColliderIsActive()
        {
            ObstacleColliderIsActive = IsColliderRequired(_isInFightingState, _isInChasingState, _targetInfo);
        }

        private static bool IsColliderRequired(bool isInFightingState, bool isInChasingState, TargetInfo targetInfo)
        {
            return isInFightingState || (isInChasingState && targetInfo != null && targetInfo.TargetType == TargetType.Attack);
        }
    }
}
