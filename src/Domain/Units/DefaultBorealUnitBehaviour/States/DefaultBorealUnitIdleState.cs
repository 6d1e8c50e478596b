/*
 * Holds a Boreal unit on its ordered cell while allowing the shopping behaviour of its base state.
 * Base transitions are checked first; after that, any difference between the unit's cell and its
 * ordered cell sends it to going home.
 */
using Orx.Core.Domain.Pathfinding;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitIdleState : BaseBorealUnitShoppingAllowedState<IBorealUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        private readonly DefaultBorealUnitStateFactory _factory;

        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.Idle;

        public DefaultBorealUnitIdleState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory)
            : base(context, factory)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out IDefaultBorealUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // The exact opposite of the going-home arrival test, so a unit alternates between the
            // two states on cell equality alone.
            if (Entity.Cell != Entity.OrderedPosition)
            {
                newState = _factory.GetGoingHomeState();
                return true;
            }
            
            return false;
        }
    }
}
