/*
 * Decides whether a CreateCircle spell can be cast: it is playable while any circle platform still
 * has no circle, and a target must be such a platform.
 */
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies {
    public class CreateCircleSpellPlayStrategy : ISpellPlayStrategy {
        private readonly ICircleService _circleService;

        public SpellType SpellType => SpellType.CreateCircle;

        public CreateCircleSpellPlayStrategy( ICircleService circleService ) {
            _circleService = circleService;
        }
        
        public bool CanPlay(ICardData cardData) {
            foreach ( var kvp in _circleService.CirclePlatforms ) {
                if ( !kvp.Value.CircleCreated ) {
                    return true;
                }
            }

            return false;
        }

        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity) {
            // Rejects entities that are not platforms and platforms that already have a circle.
            return entity is CirclePlatform platform && !platform.CircleCreated;
        }
    }
}
