/*
 * Standing half of a pair of heal states: on each targeting tick it defers to the base checks,
 * then to a locked target, and only then compares the ally's distance with heal-follow range,
 * while the moving heal state switches back here when the ally comes in range.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    /// <summary>
    /// Heals in place while the ally stays within heal-follow range; otherwise it switches to
    /// moving while healing.
    /// </summary>
    public class BorealDruidUnitHealingState : BaseHealingState<BorealDruidUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateFactory _factory;

        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.Healing;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        /// <summary>
        /// customTimeToNextStrike is null when the factory picks this state fresh, and holds the
        /// moving state's remaining cooldown when switching back.
        /// </summary>
        public BorealDruidUnitHealingState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory, float? customTimeToNextStrike) : base(context, factory, customTimeToNextStrike)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // A locked target keeps the unit standing here even if the ally leaves heal-follow
            // range.
            if (HasLockedTarget)
            {
                return false;
            }

            // Moving away keeps TimeToNextStrike, so the cooldown continues rather than
            // restarting.
            if (Entity.Target != null && Entity.TargetType == TargetType.Heal && !Entity.TargetIsInHealFollowRange())
            {
                newState = _factory.GetChasingAndHealingState(TimeToNextStrike);
                return true;
            }

            return false;
        }
    }
}
