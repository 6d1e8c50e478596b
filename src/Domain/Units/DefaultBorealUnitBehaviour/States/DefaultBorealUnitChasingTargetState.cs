/*
 * Chases the current target with the base chasing behaviour and adds one exit: a collectable
 * target that comes within the Boreal collecting range switches the unit to collecting.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitChasingTargetState : BaseChasingTargetState<ICampUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        private readonly DefaultBorealUnitStateFactory _factory;

        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.ChasingTarget;

        public DefaultBorealUnitChasingTargetState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory)
            : base(context, factory)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out IDefaultBorealUnitState newState)
        {
            // Base transitions take priority; the collect check runs only when the base would keep
            // chasing.
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Same test as the factory's GetStateOnTargetFound, so a collectable is picked up at
            // the same distance whether it was reached by chasing or was already close.
            if (Entity.TargetType == TargetType.Collectable && Entity.Distance < Constants.BorealCollectingRange)
            {
                newState = _factory.GetCollectingTreasureState();
                return true;
            }

            return false;
        }
    }
}
