/*
 * Decides when an element switch spell can be played. An entity qualifies only if it carries an
 * element whose code is not 0. CanPlay scans castles when Castle is a target, and scans both camps
 * and boreal units when Camp is a target. CanPlayOnTarget checks one entity against the same
 * element rule. Both public methods share CanPlayOnTargetInner, so changing that rule changes both
 * answers.
 */
using System.Linq;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class ElementSwitchSpellPlayStrategy : ISpellPlayStrategy
    {
        public SpellType SpellType => SpellType.ElementSwitch;

        private readonly IMissionDataManager _missionDataManager;
        private readonly CastleService _castleService;
        private readonly WarriorService _warriorService;

        public ElementSwitchSpellPlayStrategy(IMissionDataManager missionDataManager, CastleService castleService, WarriorService warriorService)
        {
            _missionDataManager = missionDataManager;
            _castleService = castleService;
            _warriorService = warriorService;
        }

        /// <summary>
        /// The Camp target covers boreal units as well. For example, with targets {Camp}, no camp
        /// with a nonzero element, and one boreal unit with a nonzero element, the result is true.
        /// </summary>
        public bool CanPlay(ICardData cardData)
        {
            var targets = cardData.CardSpawnTargets;
            var canPlayOnCastle = targets.Contains(EntityType.Castle) && CanPlayOnAnyEntity(_castleService.Castles.Values);
            var canPlayOnCamp = targets.Contains(EntityType.Camp)
                                && (CanPlayOnAnyEntity(_missionDataManager.Camps.Values)
                                    || CanPlayOnAnyEntity(_warriorService.BorealUnits.Values));
            return canPlayOnCastle || canPlayOnCamp;
        }

        /// <summary>
        /// The entity must expose an element, and its own EntityType must be listed. Boreal units
        /// are not mapped to Camp here, so a listed Camp alone admits only entities whose own type
        /// is Camp.
        /// </summary>
        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity)
        {
            return entity is IEntityWithElement entityWithElement
                   && cardData.CardSpawnTargets.Contains(entity.EntityType)
                   && CanPlayOnTargetInner(entityWithElement);
        }

        /// <summary>
        /// Stops at the first qualifying entity and returns false for an empty collection.
        /// </summary>
        private bool CanPlayOnAnyEntity(System.Collections.Generic.IEnumerable<IEntityWithElement> entities)
        {
            foreach (var entity in entities)
            {
                if (CanPlayOnTargetInner(entity))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Element code 0 is never eligible.
        /// </summary>
        private bool CanPlayOnTargetInner(IEntityWithElement entity)
        {
            return entity.Element.Code != 0;
        }
    }
}
