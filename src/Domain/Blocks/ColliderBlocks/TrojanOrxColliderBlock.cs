/*
 * Collider block for units driven by TrojanOrxUnitStateCode states. The collider is off while
 * spawning a squad or waiting to resurrect and on in every other state, and restore and destroy
 * events change nothing.
 */
namespace Orx.Core.Domain.Blocks.ColliderBlocks
{
    using System;
    using Interfaces;
    using Units.DefaultOrx;

    public class TrojanOrxColliderBlock : BaseColliderBlock, IOrxColliderBlock
    {
        public TrojanOrxColliderBlock(Action<bool> obstacleColliderIsActiveChangedAction, IState state) : base(obstacleColliderIsActiveChangedAction, IsColliderRequired(state))
        {
        }

        public void OnStateChanged(IState state)
        {
            ObstacleColliderIsActive = IsColliderRequired(state);
        }

        public void OnRestored()
        {
        }

        public void OnDestroyed()
        {
        }

        private static bool IsColliderRequired(IState state)
        {
            // The explicit cast throws InvalidCastException when given a state of another kind.
            var trojanOrxUnitState = (IState<TrojanOrxUnitStateCode>) state;
            switch (trojanOrxUnitState.Code)
            {
                case TrojanOrxUnitStateCode.SpawningSquad:
                case TrojanOrxUnitStateCode.WaitingToResurrect:
                    return false;
                default:
                    return true;
            }
        }
    }
}
