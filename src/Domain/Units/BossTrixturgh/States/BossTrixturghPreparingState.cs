/*
 * Entering the preparing state reverses the last casting. It uses up the items the boss added and
 * returns the cards it stole.
 */
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.BaseBoss;

namespace Orx.Core.Domain.Units.BossTrixturgh.States
{
    public class BossTrixturghPreparingState : RegularBossPreparingState
    {
        public BossTrixturghPreparingState(RegularBossStateContext context, IRegularBossStateFactory factory)
                : base(context, factory)
        {
            // This runs in the constructor, so the reversal happens as soon as the state object is
            // created.
            var unit = (BossTrixturghUnit)context.Unit;
            unit.RemoveAddedBossItems();
            unit.ReturnStolenCards();
        }
    }
}
