/*
 * Builds the casting, jumping, preparing and sleeping states for the Wizdomiac boss. Each call
 * creates a fresh state and hands it the shared regular-boss context and this factory, so that
 * state can request its successors from here.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.BossWizdomiac.States;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public class BossWizdomiacStateFactory : IRegularBossStateFactory
    {
        private readonly RegularBossStateContext _context;

        public BossWizdomiacStateFactory(RegularBossStateContext context)
        {
            _context = context;
        }

        public IRegularBossState GetCastingState()
        {
            return new BossWizdomiacCastingState(_context, this);
        }

        public IRegularBossState GetJumpingState()
        {
            return new BossWizdomiacJumpingState(_context, this);
        }

        public IRegularBossState GetPreparingState()
        {
            return new BossWizdomiacPreparingState(_context, this);
        }

        public IState<RegularBossStateCode> GetSleepingState()
        {
            return new BossWizdomiacSleepingState(_context, this);
        }
    }
}
