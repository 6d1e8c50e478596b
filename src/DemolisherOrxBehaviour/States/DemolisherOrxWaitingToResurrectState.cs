/*
 * The waiting-to-resurrect state for the demolisher. It reports the WaitingToResurrect code, has
 * no path and returns a zero direction. All resurrection timing and transitions come from
 * BaseWaitingToResurrectState.
 */
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.DemolisherOrxBehaviour;
using UnityEngine;

namespace Orx.Core.DemolisherOrxBehaviour.States
{
    public class DemolisherOrxWaitingToResurrectState : BaseWaitingToResurrectState<Core.Domain.Interfaces.IBaseOrxUnit,
        IDemolisherOrxUnitState>, IDemolisherOrxUnitState
    {
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        public DemolisherOrxUnitStateCode Code => DemolisherOrxUnitStateCode.WaitingToResurrect;

        public DemolisherOrxWaitingToResurrectState(
            DemolisherOrxUnitStateContext context,
            DemolisherOrxUnitStateFactory factory) :
            base(context, factory)
        {
        }
    }
}
