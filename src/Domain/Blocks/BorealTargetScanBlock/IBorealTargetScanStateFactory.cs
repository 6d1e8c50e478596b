/*
 * Declares the factory that builds each boreal scan state, so callers can switch states without
 * knowing the concrete types. Several states start from a given TargetInfo.
 */
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock
{
    public interface IBorealTargetScanStateFactory
    {
        IBorealTargetScanState GetLookingForTargetState(bool forceScan = false);
        IBorealTargetScanState GetInactiveState();
        IBorealTargetScanState GetShoppingState();
        IBorealTargetScanState GetRelicDeliveryState();
        IBorealTargetScanState GetCollectingWonderState(TargetInfo targetInfo);
        IBorealTargetScanState GetTauntedState(TargetInfo targetInfo);
        IBorealTargetScanState GetMeleeAggroState(TargetInfo targetInfo);
        /// <summary>
        /// Chooses a state from the target found by a full scan.
        /// </summary>
        IBorealTargetScanState GetStateByTarget(TargetInfo fullScanTargetInfo);
    }
}
