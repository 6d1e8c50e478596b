/*
 * Dead state for towers. All of its behaviour comes from the shared BaseDeadState; this class only
 * supplies its state code.
 */
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Buildings.TowerBuilding.States
{
    public class TowerDeadState : BaseDeadState<Tower, ITowerState>, ITowerState
    {
        public TowerStateCode Code => TowerStateCode.Dead;

        public TowerDeadState(TowerStateContext context, TowerStateFactory factory) : base(context, factory)
        {
        }
    }
}
