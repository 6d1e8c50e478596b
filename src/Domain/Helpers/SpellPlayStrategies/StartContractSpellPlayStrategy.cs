/*
 * Decides when a start contract spell can be played. CanPlay passes if the wonder target observer
 * reports targets or the target observer counts more than 0 orx. It ignores the card data and does
 * not look at boss state. CanPlayOnTarget accepts wonder targets, regular bosses and orx units,
 * but accepts a final boss only in its Aggression state.
 */
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BossFinal;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class StartContractSpellPlayStrategy : ISpellPlayStrategy
    {
        public SpellType SpellType => SpellType.StartContract;

        private readonly WonderTargetObserver _wonderTargetObserver;
        private readonly ITargetObserver _targetObserver;

        public StartContractSpellPlayStrategy(WonderTargetObserver wonderTargetObserver, ITargetObserver targetObserver)
        {
            _wonderTargetObserver = wonderTargetObserver;
            _targetObserver = targetObserver;
        }

        /// <summary>
        /// Wonder targets are checked first, so the orx count is read only when there are none.
        /// </summary>
        public bool CanPlay(ICardData cardData)
        {
            if (_wonderTargetObserver.HasTargets)
            {
                return true;
            }

            if (_targetObserver.OrxCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The first matching case wins, so an entity that is also an IWonderTarget is accepted
        /// before the final boss state check. Any other entity gets false.
        /// </summary>
        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity)
        {
            switch (entity)
            {
                case IWonderTarget _:
                    return true;
                case BossFinalUnit finalBoss:
                    // Accepted only while the boss's current state code is Aggression; any other
                    // state rejects it.
                    return finalBoss.CurrentState.Code == BossFinalStateCode.Aggression;
                case BaseRegularBoss _:
                    return true;
                case IOrxUnit _:
                    return true;
            }

            return false;
        }
    }
}
