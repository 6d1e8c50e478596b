/*
 * Keeps a druid following one unit. The constructor registers the follow with the combat observer,
 * both the update and scan paths re-register when the followed unit changes, and Dispose
 * unregisters it. A rescan that yields anything other than a follow target hands control to the
 * factory's GetStateByTarget.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid.States
{
    public class TrackingFollowTargetBorealDruidTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly BorealDruidTargetScanStateFactory _factory;
        private readonly IBorealCombatObserver _borealCombatObserver;

        public TrackingFollowTargetBorealDruidTargetScanState(
            BorealDruidTargetScanStateFactory factory,
            BorealDruidTargetScanContext context,
            TargetInfo targetInfo) : 
            base(factory, context, targetInfo, false, false, true)
        {
            _borealCombatObserver = context.BorealCombatObserver;
            _factory = factory;
            // Assumes the target is an IBorealUnit and that the context's combat observer is set.
            // Registration starts as soon as the state is built.
            _borealCombatObserver.StartFollow((IBorealUnit)targetInfo.Target);
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = default;
            // On update, the state reacts only when the followed unit is no longer a combatant;
            // otherwise it keeps following.
            if (!_borealCombatObserver.CombatantExists((IBorealUnit)Target.Target))
            {
                var fullScanTargetInfo = Scan();
                if (fullScanTargetInfo?.TargetType == TargetType.Follow)
                {
                    // StopFollow runs before UpdateTargetInfo so it receives the unit being left,
                    // and StartFollow runs after it for the new unit.
                    _borealCombatObserver.StopFollow((IBorealUnit)Target.Target);
                    UpdateTargetInfo(fullScanTargetInfo);
                    _borealCombatObserver.StartFollow((IBorealUnit)Target.Target);
                    return false;
                }
                newState = _factory.GetStateByTarget(fullScanTargetInfo);
                return true;
            }

            return false;
        }

        protected override bool TryChangeStateOnScan(out IBorealTargetScanState newState)
        {
            newState = null;
            var fullScanTargetInfo = Scan();

            if (fullScanTargetInfo != null && fullScanTargetInfo.TargetType == TargetType.Follow)
            {
                // The scan returned the same unit by Id, so nothing changes and the state stays.
                if (Target.Target.Id == fullScanTargetInfo.Target.Id)
                {
                    return false;
                }

                // When the target is swapped here, follow registration moves from the original
                // unit to the new one.
                _borealCombatObserver.StopFollow((IBorealUnit)Target.Target);
                UpdateTargetInfo(fullScanTargetInfo);
                _borealCombatObserver.StartFollow((IBorealUnit)Target.Target);
                return false;
            }

            // Null or non-follow results, such as a heal target, go through the factory, which
            // returns the searching state for null.
            newState = _factory.GetStateByTarget(fullScanTargetInfo);
            return true;
        }

        public override void Dispose()
        {
            // Base disposal runs first, then the follow registration for the current target is
            // removed.
            base.Dispose();
            _borealCombatObserver.StopFollow((IBorealUnit)Target.Target);
        }
    }
}
