/*
 * Follows a wonder target until the unit is close enough to collect it. Every Update first checks
 * that the wonder still exists. If it is gone, a full scan keeps the same id, adopts another
 * wonder in place, or passes the result to the factory. If it still exists, a Collectable target
 * within Constants.BorealCollectingRange switches the state to collecting. Timed scans use the
 * same keep, adopt or replace rule, so a scan that returns a non-wonder target moves the unit to
 * another state.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseTrackingWonderBorealTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly WonderTargetObserver _wonderTargetObserver;

        protected BaseTrackingWonderBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context,
            TargetInfo targetInfo)
            : base(factory, context, targetInfo, false, false, true)
        {
            _factory = factory;
            _wonderTargetObserver = context.WonderTargetObserver;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = null;
            if (!_wonderTargetObserver.TargetExists(Target.Target))
            {
                var targetInfo = Scan();
                if (targetInfo != null)
                {
                    if (Target.Target.Id == targetInfo.Target.Id)
                    {
                        return false;
                    }

                    if (targetInfo.Target is IWonderTarget)
                    {
                        UpdateTargetInfo(targetInfo);
                        return false;
                    }
                }

                newState = _factory.GetStateByTarget(targetInfo);
                return true;
            }
            else if (Target.TargetType == TargetType.Collectable && Target.Distance <= Constants.BorealCollectingRange)
            {
                newState = _factory.GetCollectingWonderState(Target);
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

                // IWonderTarget is broader than the factory's ICollectableWonderTarget check, so
                // any wonder is adopted here without changing state.
                if (targetInfo.Target is IWonderTarget)
                {
                    UpdateTargetInfo(targetInfo);
                    return false;
                }
            }

            newState = _factory.GetStateByTarget(targetInfo);
            return true;
        }
    }
}
