/*
 * Dead state for a default Boreal unit; BaseDeadState supplies the behaviour, and this class adds
 * only the state code, no path and a zero direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitDeadState : BaseDeadState<ICampUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.Dead;

        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultBorealUnitDeadState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory)
            : base(context, factory)
        { }
    }
}
