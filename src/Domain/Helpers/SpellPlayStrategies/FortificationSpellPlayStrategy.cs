/*
 * Decides when a fortification spell can be played. The only valid targets are buildings tagged
 * "Smallhouse" that have no fortification at their location. CanPlay scans every building for one
 * such target and ignores the card data. CanPlayOnTarget applies the same test to one entity, so
 * the two checks must be kept in step.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers.SpellPlayStrategies
{
    public class FortificationSpellPlayStrategy : ISpellPlayStrategy
    {   
        public SpellType SpellType => SpellType.Fortification;

        private readonly IMissionDataManager _missionDataManager;
        private readonly FortificationService _fortificationService;

        public FortificationSpellPlayStrategy(IMissionDataManager missionDataManager, FortificationService fortificationService)
        {
            _missionDataManager = missionDataManager;
            _fortificationService = fortificationService;
        }

        /// <summary>
        /// Returns on the first eligible building and returns false when there are no buildings.
        /// </summary>
        public bool CanPlay(ICardData cardData)
        {
            foreach (var building in _missionDataManager.Buildings.Values)
            {
                if (building.Tags.ContainsElement("Smallhouse") &&
                    !_fortificationService.HasFortificationAtLocation(building.Location, out _))
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Entities that are not Building instances are always rejected, regardless of the card's
        /// spawn targets.
        /// </summary>
        public bool CanPlayOnTarget(ICardData cardData, IDomainEntity entity)
        {
            return
                entity is Building building &&
                building.Tags.ContainsElement("Smallhouse") &&
                !_fortificationService.HasFortificationAtLocation(building.Location, out _);
        }
    }
}
