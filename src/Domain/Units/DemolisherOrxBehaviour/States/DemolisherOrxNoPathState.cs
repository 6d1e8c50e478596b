/*
 * No-path state for the demolisher, reusing BaseOrxNoPathState and adding its state code. It
 * reports no path and a zero direction, and takes its context and factory as interfaces.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.DemolisherOrxBehaviour;
using UnityEngine;

namespace Orx.Core.Domain.Units.DemolisherOrxBehaviour.States
{
    public class DemolisherOrxNoPathState : BaseOrxNoPathState<IBaseOrxUnit, IDemolisherOrxUnitState>, IDemolisherOrxUnitState
    {
        public DemolisherOrxUnitStateCode Code => DemolisherOrxUnitStateCode.NoPath;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public DemolisherOrxNoPathState(IBaseChasingStateContext<IBaseOrxUnit> context, IBaseOrxNoPathStateFactory<IDemolisherOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
