/*
 * No-path state for the default warrior, built on BaseWarriorNoPathState and reporting no path and
 * a zero direction. Its constructor takes the chasing context and no-path factory interfaces
 * rather than the concrete warrior types.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorNoPathState : BaseWarriorNoPathState<ICampUnit, IDefaultWarriorState>, IDefaultWarriorState
    {
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.NoPath;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public DefaultWarriorNoPathState(IBaseChasingStateContext<ICampUnit> context, IBaseNoPathStateFactory<IDefaultWarriorState> factory) : base(context, factory)
        {
        }
    }
}
