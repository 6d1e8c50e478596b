/*
 * Waits until a timed scan finds something, then passes the found target to the factory, which
 * picks a tracking state for it. Nothing is checked on each Update. An empty scan keeps this state
 * and restarts the timer.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseLookingForTargetBorealTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly IBorealTargetScanStateFactory _factory;

        protected BaseLookingForTargetBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context, TargetInfo targetInfo, bool forceScan)
            : base(factory, context, targetInfo, forceScan, false, true)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = null;

            // Do nothing
            return false;
        }

        protected override bool TryChangeStateOnScan(out IBorealTargetScanState newState)
        {
            newState = null;
            var targetInfo = Scan();
            if (targetInfo != null)
            {
                newState = _factory.GetStateByTarget(targetInfo);
                return true;
            }

            return false;
        }
    }
}
