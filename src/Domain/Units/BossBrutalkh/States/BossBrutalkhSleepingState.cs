/*
 * Sleeping state for this boss; it adds nothing and passes its context and factory straight to
 * RegularBossSleepingState.
 */
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.BossBrutalkh.States
{
    public class BossBrutalkhSleepingState : RegularBossSleepingState
    {
        public BossBrutalkhSleepingState(RegularBossStateContext context, IRegularBossStateFactory factory) 
            : base(context, factory)
        {
        }
    }
}
