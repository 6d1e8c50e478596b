/*
 * Reports the ChasingSquad code and inherits all of its behavior. Unlike the approaching state, it
 * needs the concrete DefaultOrxUnitStateContext.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.DefaultOrx.States
{
    public class DefaultOrxChasingSquadState : BaseOrxChasingSquadState<IBaseOrxUnit, IDefaultOrxUnitState>, IDefaultOrxUnitState
    {
        public DefaultOrxUnitStateCode Code => DefaultOrxUnitStateCode.ChasingSquad;
        public DefaultOrxChasingSquadState(DefaultOrxUnitStateContext context,
            IBaseChasingSquadStateFactory<IDefaultOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
