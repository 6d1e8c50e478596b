/*
 * Gives the Trojan state set the shared orx chasing-squad behaviour under the ChasingSquad code.
 * Which states follow is decided by the factory it is given.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour.States
{
    public class TrojanChasingSquadState : BaseOrxChasingSquadState<IBaseOrxUnit, ITrojanOrxUnitState>, ITrojanOrxUnitState
    {
        public TrojanOrxUnitStateCode Code => TrojanOrxUnitStateCode.ChasingSquad;

        public TrojanChasingSquadState(TrojanOrxUnitStateContext context, IBaseChasingSquadStateFactory<ITrojanOrxUnitState> factory) :
            base(context, factory)
        {
        }
    }
}
