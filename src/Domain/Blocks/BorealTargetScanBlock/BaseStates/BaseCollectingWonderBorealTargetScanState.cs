/*
 * Handles a unit that is collecting a wonder. Every Update checks that the wonder still exists in
 * the wonder observer; if it is gone, the state returns to looking-for-target with a forced scan.
 * Each timed scan only looks for a taunting enemy, and switches to the taunted state when one is
 * within aggression range.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseCollectingWonderBorealTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly WonderTargetObserver _wonderTargetObserver;

        protected BaseCollectingWonderBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context,
            TargetInfo targetInfo)
            : base(factory, context, targetInfo, false, false, false)
        {
            _factory = factory;
            _wonderTargetObserver = context.WonderTargetObserver;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = null;
            if (_wonderTargetObserver.TargetExists(Target.Target) == false)
            {
                newState = _factory.GetLookingForTargetState(true);
                return true;
            }
            return false;
        }

        protected override bool TryChangeStateOnScan(out IBorealTargetScanState newState)
        {
            newState = null;
            if (TryGetAttackTargetWithTaunt(out var taunt, out var distance))
            {
                var targetInfo = new TargetInfo(taunt, distance, TargetType.Attack);
                newState = _factory.GetTauntedState(targetInfo);
                return true;
            }

            return false;
        }
    }
}
