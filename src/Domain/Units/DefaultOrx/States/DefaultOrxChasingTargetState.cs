/*
 * Reports the ChasingTarget code and inherits all of its chasing behavior from
 * BaseChasingTargetState, built from the concrete default context.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.DefaultOrx.States
{
    public class DefaultOrxChasingTargetState : BaseChasingTargetState<IBaseOrxUnit, IDefaultOrxUnitState>, IDefaultOrxUnitState
    {
        public DefaultOrxUnitStateCode Code => DefaultOrxUnitStateCode.ChasingTarget;

        public DefaultOrxChasingTargetState(DefaultOrxUnitStateContext context, IBaseChasingTargetStateFactory<IDefaultOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
