/*
 * Tower state used while attacks are blocked. On each tick it moves to the dead state if the tower
 * has died; otherwise it returns to the factory's initial state once the block is lifted. Its
 * targeting, damaging and attribute callbacks do nothing.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buildings.TowerBuilding.States
{
    public class TowerDeactivatedState : ITowerState
    {
        private readonly TowerStateContext _context;
        private readonly TowerStateFactory _factory;
        public TowerStateCode Code => TowerStateCode.Deactivated;

        public TowerDeactivatedState(TowerStateContext context, TowerStateFactory factory)
        {
            _context = context;
            _factory = factory;
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            // Death is checked first, so a tower that dies while still blocked reaches the dead
            // state instead of staying deactivated.
            if (_context.Entity.AliveState == AliveState.Dead)
            {
                _context.StateBlock.ChangeState(_factory.GetDeadState());
                return;
            }

            if (!_context.Entity.IsAttackBlocked)
            {
                // GetInitialState re-evaluates the tower and picks an idle or fighting state.
                _context.StateBlock.ChangeState(_factory.GetInitialState());
            }
        }

        public void TargetingTick()
        {
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }

        public void Dispose()
        {
        }
    }
}
