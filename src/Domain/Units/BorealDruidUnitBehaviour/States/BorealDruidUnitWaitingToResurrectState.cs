/*
 * Waiting state for a boreal druid camp unit that adds only its state code, no path and a zero
 * direction. The base switches back to the factory's alive state once the unit is Alive.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitWaitingToResurrectState : BaseWaitingToResurrectState<ICampUnit, IBorealDruidUnitState>,
        IBorealDruidUnitState
    {
        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.WaitingToResurrect;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public BorealDruidUnitWaitingToResurrectState(BorealDruidUnitStateContext context,
            BorealDruidUnitStateFactory factory) : base(context, factory)
        {
        }
    }
}
