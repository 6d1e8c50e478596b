/*
 * Gives the Trojan state set the shared orx approaching behaviour under the Approaching code. The
 * factory it receives chooses the state that comes next.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour.States
{
    public class TrojanOrxApproachingState : BaseOrxApproachingState<IBaseOrxUnit, ITrojanOrxUnitState>, ITrojanOrxUnitState
    {
        public TrojanOrxUnitStateCode Code => TrojanOrxUnitStateCode.Approaching;

        public TrojanOrxApproachingState(IBaseChasingStateContext<IBaseOrxUnit> context,
            IBaseOrxApproachingStateFactory<ITrojanOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
