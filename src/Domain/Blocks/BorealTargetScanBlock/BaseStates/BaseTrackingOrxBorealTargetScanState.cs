/*
 * Follows an orx target and keeps scanning for a better one. The per-Update check and the timed
 * check both run a full scan and handle the result the same way. The same target id keeps
 * everything, another orx unit is adopted in place, and any other result, including no target,
 * goes to the factory for a new state. The per-Update check scans only once the target has
 * vanished, or is out of AgrRange while the unit has no contract.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseTrackingOrxBorealTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly ITargetObserver _targetObserver;
        private readonly IBorealUnit _borealUnit;

        protected BaseTrackingOrxBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context,
            TargetInfo targetInfo)
            : base(factory, context, targetInfo, false, false, true)
        {
            _factory = factory;
            _borealUnit = context.BorealUnit;
            _targetObserver = context.TargetObserver;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = null;
            // With a contract, distance alone never drops the target; only its disappearance from
            // the observer does.
            if (!_targetObserver.TargetExists(Target.Target) ||
                (_borealUnit.Contract == null &&
                 !Target.IsInRange(_borealUnit.AgrRange)))
            {
                var targetInfo = Scan();
                if (targetInfo != null)
                {
                    // Ids are compared instead of references, so a fresh TargetInfo for the same
                    // target is not treated as a change.
                    if (Target.Target.Id == targetInfo.Target.Id)
                    {
                        return false;
                    }

                    if (targetInfo.Target is IOrxUnit)
                    {
                        UpdateTargetInfo(targetInfo);
                        return false;
                    }
                }

                newState = _factory.GetStateByTarget(targetInfo);
                return true;
            }

            return false;
        }

        protected override bool TryChangeStateOnScan(out IBorealTargetScanState newState)
        {
            newState = null;
            var targetInfo = Scan();
            if (targetInfo != null)
            {
                if (Target.Target.Id == targetInfo.Target.Id)
                {
                    return false;
                }

                if (targetInfo.Target is IOrxUnit)
                {
                    UpdateTargetInfo(targetInfo);
                    return false;
                }
            }

            // This is reached for a null result, which leads to looking-for-target, and for
            // targets that are not orx units.
            newState = _factory.GetStateByTarget(targetInfo);
            return true;
        }
    }
}
