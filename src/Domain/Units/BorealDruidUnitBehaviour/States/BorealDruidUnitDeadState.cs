/*
 * Dead druid state. The behaviour comes from the base dead state; this class reports the Dead
 * code, no path and a zero direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitDeadState : BaseDeadState<ICampUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.Dead;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public BorealDruidUnitDeadState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
        }
    }
}
