/*
 * Gives Trixturgh its sleeping state. It adds nothing and passes the context and factory straight
 * to the regular boss sleeping state.
 */
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.BossTrixturgh.States
{
    public class BossTrixturghSleepingState : RegularBossSleepingState
    {
        public BossTrixturghSleepingState(RegularBossStateContext context, IRegularBossStateFactory factory)
                : base(context, factory) { }
    }
}
