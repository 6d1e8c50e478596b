/*
 * Tracks a heal target for a druid and reconsiders it only during updates; the scan path never
 * changes state. When the target is lost or no longer needs healing, the druid retargets to the
 * next heal result or lets the factory pick the next state.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class TrackingHealTargetBorealDruidTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly BorealDruidTargetScanStateFactory _factory;
        private readonly IBorealUnit _borealUnit;
        private readonly ITargetObserver _targetObserver;

        public TrackingHealTargetBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory,
            BorealDruidTargetScanContext context,
            TargetInfo targetInfo) : base(
            factory, 
            context, 
            targetInfo,
            false,
            false,
            false)
        {
            _factory = factory;
            _borealUnit = context.BorealUnit;
            _targetObserver = context.TargetObserver;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = default;
            // Rescan when the target no longer exists, is out of AgrRange, or is an IHealTarget at
            // full health. Because && binds tighter than ||, a target that is not an IHealTarget
            // never meets the third test. For example, CurrentHealth 100 of Health 100 triggers a
            // rescan.
            if (!_targetObserver.TargetExists(Target.Target) ||
                !Target.IsInRange(_borealUnit.AgrRange) ||
                Target.Target is IHealTarget healTarget && healTarget.CurrentHealth == healTarget.Health)
            {
                var fullScanTargetInfo = Scan();
                if (fullScanTargetInfo?.TargetType == TargetType.Heal)
                {
                    UpdateTargetInfo(fullScanTargetInfo);
                    return false;
                }
                newState = _factory.GetStateByTarget(fullScanTargetInfo);
                return true;
            }

            return false;
        }

        protected override bool TryChangeStateOnScan(out IBorealTargetScanState newState)
        {
            // Always false, so this state leaves only through the update path.
            newState = null;
            return false;
        }
    }
}
