/*
 * Represents a dead caravan: code Dead, no path and zero direction. All behaviour comes from the
 * generic dead-state base.
 */
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanDeadState : BaseDeadState<CaravanUnit, ICaravanUnitState>, ICaravanUnitState
    {
        public CaravanUnitStateCode Code => CaravanUnitStateCode.Dead;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public CaravanDeadState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory) { }
    }
}
