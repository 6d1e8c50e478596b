/*
 * Fighting state for a default Boreal unit; BaseFightingState supplies the combat behaviour, and
 * this class adds only the state code, no path and a zero move direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitFightingState : BaseFightingState<ICampUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.Fighting;

        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultBorealUnitFightingState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory)
            : base(context, factory)
        { }
    }
}
