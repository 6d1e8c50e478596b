/*
 * Keeps the druid at its ordered cell. After the base rules, leaving that cell sends it to the
 * going-home state, which returns it here on arrival.
 */
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitIdleState : BaseBorealUnitShoppingAllowedState<BorealDruidUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateFactory _factory;

        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.Idle;

        public BorealDruidUnitIdleState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // This is the inverse of the going-home state's arrival test, so exactly one of the
            // two states wants to hand off at any cell.
            if (Entity.Cell != Entity.OrderedPosition)
            {
                newState = _factory.GetGoingHomeState();
                return true;
            }

            return false;
        }
    }
}
