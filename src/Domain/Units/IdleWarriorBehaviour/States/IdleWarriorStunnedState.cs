/*
 * Stunned state of the idle warrior. BaseStunnedState holds the behaviour; this class only
 * supplies the Stunned code, no path and a zero direction to anything reading the state.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.IdleWarriorBehaviour.States
{
    public class IdleWarriorStunnedState : BaseStunnedState<ICampUnit, IIdleWarriorState>, IIdleWarriorState
    {
        public IdleWarriorStateCode Code => IdleWarriorStateCode.Stunned;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public IdleWarriorStunnedState(
            IdleWarriorStateContext context,
            IdleWarriorStateFactory factory)
            : base(context, factory)
        {
            
        }
    }
}
