/*
 * Keeps the unit in the shopping state until a taunt pulls it away. The per-Update checks never
 * switch state. Each timed scan only looks for a taunting enemy within AgrRange and moves to the
 * taunted state with that target when one is found.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseShoppingBorealTargetScanState : BaseActiveNonMeleeAgroState
    {
        private readonly IBorealTargetScanStateFactory _factory;

        protected BaseShoppingBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context,
            TargetInfo targetInfo)
            : base(factory, context, targetInfo, false, false, false)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnUpdate(out IBorealTargetScanState newState)
        {
            newState = null;

            // This state only leaves shopping through a taunt; any other exit comes from outside,
            // such as Damaged or Deactivate.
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
