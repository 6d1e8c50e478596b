/*
 * Reports the WaitingToResurrect code with no path and a zero direction. It needs the concrete
 * default context and factory, and the rest comes from BaseWaitingToResurrectState.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultOrx.States
{
    public class DefaultOrxWaitingToResurrectState : BaseWaitingToResurrectState<IBaseOrxUnit, IDefaultOrxUnitState>, IDefaultOrxUnitState
    {
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        public DefaultOrxUnitStateCode Code => DefaultOrxUnitStateCode.WaitingToResurrect;

        public DefaultOrxWaitingToResurrectState(DefaultOrxUnitStateContext context, DefaultOrxUnitStateFactory factory) : base(context, factory)
        {
        }
    }
}
