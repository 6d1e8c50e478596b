/*
 * Dead state for the default warrior, built on BaseDeadState. It reports no path and a zero
 * direction to anything reading movement.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorDeadState : BaseDeadState<ICampUnit, IDefaultWarriorState>, IDefaultWarriorState
    {
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.Dead;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public DefaultWarriorDeadState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
        }
    }
}
