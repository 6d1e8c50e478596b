/*
 * Reports the Stunned code with no path and a zero direction, so it gives no movement. Its
 * behavior comes from BaseStunnedState.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultOrx.States
{
    public class DefaultOrxStunnedState :
        BaseStunnedState<IBaseOrxUnit, IDefaultOrxUnitState>, IDefaultOrxUnitState
    {
        public DefaultOrxUnitStateCode Code => DefaultOrxUnitStateCode.Stunned;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultOrxStunnedState(DefaultOrxUnitStateContext context, DefaultOrxUnitStateFactory factory) : base(
            context, factory)
        {
        }
    }
}
