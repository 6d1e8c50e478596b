/*
 * Decides when a restore spell can be played. An entity qualifies only while its NeedRestore flag
 * is set. CanPlay scans castles when Castle is listed, and scans camps plus boreal units when Camp
 * is listed. CanPlayOnTarget checks one entity and treats boreal units as Camp targets. The
 * warrior service's boreal unit collection is read on each call, so results follow the current
 * mission state.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class RestoreSpellPlayStrategy : ISpellPlayStrategy
    {
        public SpellType SpellType => SpellType.Restore;

        private readonly IMissionDataManager _missionDataManager;
        private readonly CastleService _castleService;
        private readonly WarriorService _warriorService;

        public RestoreSpellPlayStrategy(IMissionDataManager missionDataManager, CastleService castleService, WarriorService warriorService)
        {
            _missionDataManager = missionDataManager;
            _castleService = castleService;
            _warriorService = warriorService;
        }

        /// <summary>
        /// Returns true if at least one listed group has an entity needing restore; empty
        /// collections give false.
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
        /// Each entity is tested against its own type in the target list; boreal units against Camp.
        /// </summary>
        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity)
        {
            // Identity is checked by reference with a linear scan on every call. For example, with
            // targets {Camp}, a boreal unit needing restore passes whatever its own EntityType is.
            var isBorealUnit = _warriorService.BorealUnits.Values.Any(unit => ReferenceEquals(unit, entity));
            return
                entity is IRestorable restorableEntity &&
                cardData.CardSpawnTargets.Contains(isBorealUnit ? EntityType.Camp : entity.EntityType) &&
                CanPlayOnTargetInner(restorableEntity);
        }

        /// <summary>
        /// Stops at the first entity needing restore.
        /// </summary>
        private bool CanPlayOnAnyEntity(IEnumerable<IRestorable> entities)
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

        private bool CanPlayOnTargetInner(IRestorable entity)
        {
            return entity.NeedRestore;
        }
    }
}
