/*
 * Dead state of the idle warrior, built by IdleWarriorStateFactory. BaseDeadState supplies the
 * behaviour; this class only reports the Dead code, no path and a zero direction.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.IdleWarriorBehaviour.States
{
    public class IdleWarriorDeadState : BaseDeadState<ICampUnit, IIdleWarriorState>, IIdleWarriorState
    {
        public IdleWarriorStateCode Code => IdleWarriorStateCode.Dead;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        public IdleWarriorDeadState(
            IdleWarriorStateContext context,
            IdleWarriorStateFactory factory)
            : base(context, factory)
        {
            
        }
    }
}
