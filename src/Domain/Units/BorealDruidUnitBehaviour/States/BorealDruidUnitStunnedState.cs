/*
 * Stunned druid state. The base stunned state supplies the behaviour; this class reports the
 * Stunned code, no path and a zero direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitStunnedState : BaseStunnedState<ICampUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.Stunned;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public BorealDruidUnitStunnedState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
        }
    }
}
