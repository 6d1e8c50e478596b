/*
 * Jumping state for this boss; it adds nothing and passes its context and factory straight to
 * RegularBossJumpingState.
 */
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.BossBrutalkh.States
{
    public class BossBrutalkhJumpingState : RegularBossJumpingState
    {
        public BossBrutalkhJumpingState(RegularBossStateContext context, IRegularBossStateFactory factory) 
            : base(context, factory)
        {
        }
    }
}
