/*
 * Reports the NoPath code with no path and a zero direction. Its constructor accepts any chasing
 * context and any no-path factory, and the rest comes from BaseOrxNoPathState.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultOrx.States
{
    public class DefaultOrxNoPathState : BaseOrxNoPathState<IBaseOrxUnit, IDefaultOrxUnitState>, IDefaultOrxUnitState
    {
        public DefaultOrxUnitStateCode Code => DefaultOrxUnitStateCode.NoPath;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultOrxNoPathState(IBaseChasingStateContext<IBaseOrxUnit> context,
            IBaseOrxNoPathStateFactory<IDefaultOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
