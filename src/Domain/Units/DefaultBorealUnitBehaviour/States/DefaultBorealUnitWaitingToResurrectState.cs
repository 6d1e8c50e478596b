/*
 * Waiting-to-resurrect state for a default Boreal unit; BaseWaitingToResurrectState supplies the
 * behaviour, and this class adds only the state code, no path and a zero move direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitWaitingToResurrectState : BaseWaitingToResurrectState<ICampUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.WaitingToResurrect;
        
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultBorealUnitWaitingToResurrectState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory)
            : base(context, factory)
        { }
    }
}
