/*
 * Squad-chasing state for the demolisher, reusing BaseOrxChasingSquadState and adding only its
 * state code. It requires the concrete DemolisherOrxUnitStateContext, but it accepts any
 * squad-chasing factory.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.DemolisherOrxBehaviour;

namespace Orx.Core.Domain.Units.DemolisherOrxBehaviour.States
{
    public class DemolisherChasingSquadState : BaseOrxChasingSquadState<IBaseOrxUnit, IDemolisherOrxUnitState>, IDemolisherOrxUnitState
    {
        public DemolisherOrxUnitStateCode Code => DemolisherOrxUnitStateCode.ChasingSquad;

        public DemolisherChasingSquadState(DemolisherOrxUnitStateContext context, IBaseChasingSquadStateFactory<IDemolisherOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
