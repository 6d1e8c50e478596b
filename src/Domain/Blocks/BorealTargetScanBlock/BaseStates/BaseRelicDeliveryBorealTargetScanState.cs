/*
 * Keeps the unit delivering a carried relic. Each Update checks whether the relic is still
 * carried; once it is not, the state switches to looking-for-target without a forced scan, so the
 * next search waits one interval. Each timed scan only looks for a taunting enemy to switch to the
 * taunted state.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public class BaseRelicDeliveryBorealTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly IBorealTargetScanContext _context;

        protected BaseRelicDeliveryBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context)
            : base(factory, context, null, false, false, false)
        {
            _factory = factory;
            _context = context;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = null;
            if (_context.BorealUnit.CarriedRelicWonder == null)
            {
                newState = _factory.GetLookingForTargetState(false);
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
