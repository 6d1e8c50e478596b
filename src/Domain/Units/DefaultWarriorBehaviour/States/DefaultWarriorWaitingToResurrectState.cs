/*
 * Waiting-to-resurrect state for the default warrior, built on BaseWaitingToResurrectState. It
 * reports no path and a zero direction until resurrection.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorWaitingToResurrectState : BaseWaitingToResurrectState<ICampUnit, IDefaultWarriorState>, IDefaultWarriorState
    {
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.WaitingToResurrect;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public DefaultWarriorWaitingToResurrectState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
        }
    }
}
