/*
 * Builds the casting, jumping, preparing and sleeping states for the Trixturgh boss. Each call
 * creates a fresh state and hands it the shared regular-boss context and this factory, so that
 * state can request its successors from here.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.BossTrixturgh.States;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public class BossTrixturghStateFactory : IRegularBossStateFactory
    {
        private readonly RegularBossStateContext _context;

        public BossTrixturghStateFactory(RegularBossStateContext context)
        {
            _context = context;
        }

        public IRegularBossState GetCastingState()
        {
            return new BossTrixturghCastingState(_context, this);
        }

        public IRegularBossState GetJumpingState()
        {
            return new BossTrixturghJumpingState(_context, this);
        }

        public IRegularBossState GetPreparingState()
        {
            return new BossTrixturghPreparingState(_context, this);
        }

        public IState<RegularBossStateCode> GetSleepingState()
        {
            return new BossTrixturghSleepingState(_context, this);
        }
    }
}
