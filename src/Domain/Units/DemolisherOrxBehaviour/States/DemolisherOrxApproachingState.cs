/*
 * Approaching state for the demolisher, reusing BaseOrxApproachingState and adding only its state
 * code. Both its context and its factory are taken as interfaces.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.DemolisherOrxBehaviour;

namespace Orx.Core.Domain.Units.DemolisherOrxBehaviour.States
{
    public class DemolisherOrxApproachingState : BaseOrxApproachingState<IBaseOrxUnit, IDemolisherOrxUnitState>, IDemolisherOrxUnitState
    {
        public DemolisherOrxUnitStateCode Code => DemolisherOrxUnitStateCode.Approaching;

        public DemolisherOrxApproachingState(IBaseChasingStateContext<IBaseOrxUnit> context, IBaseOrxApproachingStateFactory<IDemolisherOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
