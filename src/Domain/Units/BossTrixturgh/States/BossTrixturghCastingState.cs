/*
 * Defines the Trixturgh casting action: each Cast first steals a card and then adds the boss item,
 * and the unit records both.
 */
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.BaseBoss;

namespace Orx.Core.Domain.Units.BossTrixturgh.States
{
    public class BossTrixturghCastingState : RegularBossCastingState
    {
        private readonly BossTrixturghUnit _unit;
        private readonly IRegularBossStateFactory _factory;

        public BossTrixturghCastingState(RegularBossStateContext context, IRegularBossStateFactory factory)
                : base(context, factory)
        {
            // The context unit must be a BossTrixturghUnit; any other unit type makes this cast
            // throw when the state is constructed.
            _unit = (BossTrixturghUnit)Context.Unit;
        }

        protected override void Cast()
        {
            _unit.StealCard();
            _unit.AddBossItem();
        }
    }
}
