/*
 * Decides whether an AboveTheLaw spell can be cast: it is playable when AboveTheLawSpell finds at
 * least one road card in hand, and it never takes a target.
 */
using System.Linq;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies {
    public class AboveTheLawSpellPlayStrategy : ISpellPlayStrategy {
        private readonly IMissionDataManager _missionDataManager;

        public SpellType SpellType => SpellType.AboveTheLaw;

        public AboveTheLawSpellPlayStrategy( IMissionDataManager missionDataManager ) {
            _missionDataManager = missionDataManager;
        }

        public bool CanPlay(ICardData cardData) {
            return AboveTheLawSpell.GetRoadCardsInHand( _missionDataManager ).Any();
        }

        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity) {
            // No entity is ever a valid target, so the spell is cast without one.
            return false;
        }
    }
}
