/*
 * The stunned state for the demolisher. It reports the Stunned code, reports no path and gives a
 * zero direction, and leaves the stun behaviour itself to BaseStunnedState.
 */
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.DemolisherOrxBehaviour;
using UnityEngine;

namespace Orx.Core.DemolisherOrxBehaviour.States
{
    public class DemolisherOrxStunnedState : BaseStunnedState<Domain.Interfaces.IBaseOrxUnit,
        IDemolisherOrxUnitState>, IDemolisherOrxUnitState
    {
        public DemolisherOrxUnitStateCode Code => DemolisherOrxUnitStateCode.Stunned;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        /// <summary>
        /// This constructor takes the concrete demolisher state factory, not a factory interface.
        /// </summary>
        public DemolisherOrxStunnedState(
            DemolisherOrxUnitStateContext context,
            DemolisherOrxUnitStateFactory factory) :
            base(context, factory)
        {
        }
    }
}
