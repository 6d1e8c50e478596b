/*
 * Stunned state for the default warrior, built on BaseStunnedState. It reports no path and a zero
 * direction for as long as the stun lasts.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorStunnedState : BaseStunnedState<ICampUnit, IDefaultWarriorState>, IDefaultWarriorState
    {
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.Stunned;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public DefaultWarriorStunnedState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
        }
    }
}
