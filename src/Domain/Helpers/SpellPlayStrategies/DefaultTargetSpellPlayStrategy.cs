/*
 * Fallback strategy used for spells that have spawn targets but no dedicated strategy. CanPlay
 * checks whether any entity of a listed target type currently exists in the mission, and
 * CanPlayOnTarget checks one specific entity. It reads live collections from the mission data
 * manager and castle service on each call and keeps no state of its own beyond the spell type.
 */
using System.Linq;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class DefaultTargetSpellPlayStrategy : ISpellPlayStrategy
    {
        /// <summary>
        /// Taken from the spell model, since one class serves many spell types.
        /// </summary>
        public SpellType SpellType { get; }

        private readonly IMissionDataManager _missionDataManager;
        private readonly CastleService _castleService;

        public DefaultTargetSpellPlayStrategy(SpellModel spellModel, IMissionDataManager missionDataManager, CastleService castleService)
        {
            _missionDataManager = missionDataManager;
            _castleService = castleService;

            SpellType = spellModel.SpellType;
        }

        /// <summary>
        /// Target types are tried in a fixed order, and the first type that is both listed and has
        /// at least one existing entity returns true.
        /// </summary>
        public bool CanPlay(ICardData cardData)
        {
            var targets = cardData.CardSpawnTargets;

            if (targets.Contains(EntityType.Castle) && _castleService.Castles.Values.Any())
            {
                return true;
            }

            if (targets.Contains(EntityType.Camp) && _missionDataManager.Camps.Values.Any())
            {
                return true;
            }

            if (targets.Contains(EntityType.Building) && _missionDataManager.Buildings.Any())
            {
                return true;
            }

            if (targets.Contains(EntityType.BuildingCastle) && _missionDataManager.BuildingCastles.Any())
            {
                return true;
            }

            if (targets.Contains(EntityType.Road) && _missionDataManager.Roads.Any())
            {
                return true;
            }

            // Unit targets are accepted without checking that any unit exists, so such a card is
            // always playable.
            if (targets.Contains(EntityType.Unit))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A listed entity type is enough unless the entity implements ISpellTarget, in which case
        /// the entity itself decides whether the card may be cast on it.
        /// </summary>
        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity)
        {
            if (!cardData.CardSpawnTargets.Contains(entity.EntityType))
            {
                return false;
            }

            if (entity is ISpellTarget spellTarget)
            {
                return spellTarget.CanCastSpell(cardData);
            }

            return true;
        }
    }
}
