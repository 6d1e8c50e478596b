/*
 * Holds the unit on a taunting target in aggression mode. Timed scans never change anything here.
 * Instead, every Update checks whether the target is lost, meaning it is gone from the target
 * observer or out of AgrRange. On loss the state scans again: a new taunting target is adopted in
 * place, and any other result, including no target, goes through the factory to the matching
 * state.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseTauntedBorealTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly ITargetObserver _targetObserver;
        private readonly IBorealUnit _borealUnit;

        protected BaseTauntedBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context,
            TargetInfo targetInfo)
            : base(factory, context, targetInfo, false, true, false)
        {
            _factory = factory;
            _borealUnit = context.BorealUnit;
            _targetObserver = context.TargetObserver;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = null;
            if (TargetLost())
            {
                var targetInfo = Scan();
                // Adopting the target in place keeps this state object and its timer, and
                // UpdateTargetInfo tells the unit about the switch.
                if (targetInfo?.Target is IAttackTarget attackTarget && attackTarget.IsTaunt)
                {
                    UpdateTargetInfo(targetInfo);
                    return false;
                }

                newState = _factory.GetStateByTarget(targetInfo);
                return true;
            }

            return false;
        }

        protected override bool TryChangeStateOnScan(out IBorealTargetScanState newState)
        {
            // Do nothing
            newState = null;
            return false;
        }

        private bool TargetLost()
        {
            return !_targetObserver.TargetExists(Target.Target) || !Target.IsInRange(_borealUnit.AgrRange);
        }
    }
}
