/*
 * Fighting druid state. The base fighting state supplies the combat behaviour; this class reports
 * the Fighting code, no path and a zero direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitFightingState : BaseFightingState<ICampUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.Fighting;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public BorealDruidUnitFightingState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
        }
    }
}
