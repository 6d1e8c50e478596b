/*
 * Reports the Fighting code, has no path and a zero direction, so it gives no movement. It needs
 * the concrete default context and factory.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultOrx.States
{
    public class DefaultOrxFightingState : BaseFightingState<IBaseOrxUnit, IDefaultOrxUnitState>, IDefaultOrxUnitState
    {
        public DefaultOrxUnitStateCode Code => DefaultOrxUnitStateCode.Fighting;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultOrxFightingState(DefaultOrxUnitStateContext context, DefaultOrxUnitStateFactory factory) : base(context, factory)
        {
        }
    }
}
