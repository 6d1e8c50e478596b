/*
 * Gives Wizdomiac its sleeping state. It adds nothing and passes the context and factory straight
 * to the regular boss sleeping state.
 */
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.BossWizdomiac.States
{
    public class BossWizdomiacSleepingState : RegularBossSleepingState
    {
        public BossWizdomiacSleepingState(RegularBossStateContext context, IRegularBossStateFactory factory)
                : base(context, factory) { }
    }
}
