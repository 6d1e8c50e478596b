/*
 * Builds the aggression, calm, castle and sleeping states of the final boss. Each call creates a
 * fresh state sharing one BossFinalContext, and most states also receive this factory to request
 * their successors.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BossFinal;
using Orx.Core.Domain.Units.BossFinal.States;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public class BossFinalStateFactory : IBaseBossStateFactory<BossFinalStateCode>
    {
        private readonly BossFinalContext _context;

        public BossFinalStateFactory(BossFinalContext context)
        {
            _context = context;
        }

        public IState<BossFinalStateCode> GetAggressionState()
        {
            return new BossFinalAggressionState(_context, this);
        }

        /// <summary>
        /// The calm state gets only the context, so it cannot request successors through this
        /// factory.
        /// </summary>
        public IState<BossFinalStateCode> GetCalmState()
        {
            return new BossFinalCalmState(_context);
        }

        public IState<BossFinalStateCode> GetCastleState()
        {
            return new BossFinalCastleState(_context, this);
        }

        public IState<BossFinalStateCode> GetSleepingState()
        {
            return new BossFinalSleepingState(_context, this);
        }
    }
}
