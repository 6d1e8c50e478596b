/*
 * Builds the casting, jumping, preparing and sleeping states for the Brutalkh boss. Each call
 * creates a fresh state and hands it the shared regular-boss context and this factory, so that
 * state can request its successors from here.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.BossBrutalkh.States;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public class BossBrutalkhStateFactory : IRegularBossStateFactory
    {
        private readonly RegularBossStateContext _context;

        public BossBrutalkhStateFactory(RegularBossStateContext context)
        {
            _context = context;
        }

        public IRegularBossState GetCastingState()
        {
            return new BossBrutalkhCastingState(_context, this);
        }

        public IRegularBossState GetJumpingState()
        {
            return new BossBrutalkhJumpingState(_context, this);
        }

        public IRegularBossState GetPreparingState()
        {
            return new BossBrutalkhPreparingState(_context, this);
        }

        public IState<RegularBossStateCode> GetSleepingState()
        {
            return new BossBrutalkhSleepingState(_context, this);
        }
    }
}
