/*
 * Reports the Approaching code and takes all of its behavior from BaseOrxApproachingState. Its
 * constructor accepts any chasing context and any approaching factory, not only the default types.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.DefaultOrx.States
{
    public class DefaultOrxApproachingState : BaseOrxApproachingState<IBaseOrxUnit, IDefaultOrxUnitState>, IDefaultOrxUnitState
    {
        public DefaultOrxUnitStateCode Code => DefaultOrxUnitStateCode.Approaching;

        public DefaultOrxApproachingState(IBaseChasingStateContext<IBaseOrxUnit> context,
            IBaseOrxApproachingStateFactory<IDefaultOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
