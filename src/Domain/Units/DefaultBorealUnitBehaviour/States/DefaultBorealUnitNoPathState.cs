/*
 * No-path state for default Boreal units; BaseWarriorNoPathState supplies the behaviour, and this
 * class adds only the state code, no path and a zero direction. Its constructor takes
 * interface-typed context and factory, so any matching pair can be passed in, not just the default
 * ones.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitNoPathState : BaseWarriorNoPathState<ICampUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.NoPath;

        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultBorealUnitNoPathState(IBaseChasingStateContext<ICampUnit> context, IBaseNoPathStateFactory<IDefaultBorealUnitState> factory)
            : base(context, factory)
        { }
    }
}
