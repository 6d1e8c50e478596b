/*
 * Gives Trixturgh its jumping state. It adds nothing and passes the context and factory straight
 * to the regular boss jumping state.
 */
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.BossTrixturgh.States
{
    public class BossTrixturghJumpingState : RegularBossJumpingState
    {
        public BossTrixturghJumpingState(RegularBossStateContext context, IRegularBossStateFactory factory)
                : base(context, factory) { }
    }
}
