/*
 * Waiting-to-resurrect state of the idle warrior, built by IdleWarriorStateFactory.
 * BaseWaitingToResurrectState supplies the behaviour; this class adds the WaitingToResurrect code,
 * no path and a zero direction.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.IdleWarriorBehaviour.States
{
    public class IdleWarriorWaitingToResurrectState : BaseWaitingToResurrectState<ICampUnit, IIdleWarriorState>, IIdleWarriorState
    {
        public IdleWarriorStateCode Code => IdleWarriorStateCode.WaitingToResurrect;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public IdleWarriorWaitingToResurrectState(
            IdleWarriorStateContext context,
            IdleWarriorStateFactory factory)
            : base(context, factory)
        {
            
        }
    }
}
