/*
 * Chases a target using the base chasing behaviour. After the base rules it adds two druid exits:
 * heal targets within attack range, and collectables within collecting range.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitChasingTargetState : BaseChasingTargetState<ICampUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateFactory _factory;

        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.ChasingTarget;

        public BorealDruidUnitChasingTargetState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Inclusive bound: with attack range 5, a distance of exactly 5 already switches to
            // healing, and the factory then picks stationary or moving heal.
            if (Entity.TargetType == TargetType.Heal && Entity.Distance <= Entity.GetAttributeValue<float>(GameData.Enums.AttributeEnum.AttackRange))
            {
                newState = _factory.GetHealingStateBasedOnHealFollowRange();
                return true;
            }

            // Strict bound, unlike the heal check: a distance equal to the collecting range keeps
            // the unit chasing.
            if (Entity.TargetType == TargetType.Collectable && Entity.Distance < Constants.BorealCollectingRange)
            {
                newState = _factory.GetCollectingTreasureState();
                return true;
            }

            return false;
        }
    }
}
