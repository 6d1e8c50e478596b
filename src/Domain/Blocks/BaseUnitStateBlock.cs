/*
 * Adds a map movement lookup to unit state blocks, reading direction and path presence from the
 * current state viewed as an IUnitState.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks
{
    public abstract class BaseUnitStateBlock : BaseStateBlock, IUnitStateBlock
    {
        protected BaseUnitStateBlock(IEntity entity) : base(entity)
        {
        }

        public bool TryGetMoveMapDirection(out Vector3 direction)
        {
            // The cast throws InvalidCastException if the current state is not an IUnitState. With
            // no path, direction is zero and false is returned.
            var moveState = (IUnitState)CurrentState;

            if (moveState.HasPath)
            {
                direction = moveState.Direction;
                return true;
            }

            direction = Vector3.zero;
            return false;
        }
    }
}
