/*
 * No-path druid state. The base warrior no-path state provides the behaviour through the chasing
 * context and no-path factory it receives; this class adds the NoPath code, no path and a zero
 * direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitNoPathState : BaseWarriorNoPathState<ICampUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.NoPath;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public BorealDruidUnitNoPathState(IBaseChasingStateContext<ICampUnit> context, IBaseNoPathStateFactory<IBorealDruidUnitState> factory) : base(context, factory)
        {
        }
    }
}
