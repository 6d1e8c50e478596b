/*
 * Represents a stunned caravan: code Stunned, no path and zero direction. All behaviour comes from
 * the generic stunned-state base.
 */
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanStunnedState : BaseStunnedState<CaravanUnit, ICaravanUnitState>, ICaravanUnitState
    {
        public CaravanUnitStateCode Code => CaravanUnitStateCode.Stunned;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public CaravanStunnedState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory) { }
    }
}
