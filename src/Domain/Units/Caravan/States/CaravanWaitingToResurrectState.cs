/*
 * Represents a caravan waiting to resurrect: code WaitingToResurrect, no path and zero direction.
 * All behaviour comes from the generic waiting-to-resurrect base.
 */
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanWaitingToResurrectState : BaseWaitingToResurrectState<CaravanUnit, ICaravanUnitState>, ICaravanUnitState
    {
        public CaravanUnitStateCode Code => CaravanUnitStateCode.WaitingToResurrect;
        public bool HasPath => false;

        public Vector3 Direction => Vector3.zero;

        public CaravanWaitingToResurrectState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory) { }
    }
}
