/*
 * Wraps a relic model together with the building that carries the relic, exposing display data
 * from the model and the element from the building. The perk is resolved once, at construction,
 * through the perk service.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Relics
{
    public class Relic : BaseEntity, IRelic
    {
        private readonly IRelicModel _relicModel;
        private readonly RelicBuilding _relicBuilding;

        public string SphereSpriteAnimationCode => _relicModel.SphereSpriteAnimationCode;
        public float CirclePerkMultiplier => _relicModel.CirclePerkMultiplier;
        public string TitleTranslation => _relicModel.TitleTranslation;
        public string ActiveImage => _relicModel.ActiveImage;
        public string InactiveImage => _relicModel.InactiveImage;
        public RelicBuilding RelicBuilding => _relicBuilding;
        public Perk Perk { get; }
        /// <summary>
        /// The element is read from the building's element each time, not from the relic model.
        /// </summary>
        public ElementCode Element => _relicBuilding.Element.Code;

        public Relic(IRelicModel relicModel, RelicBuilding relicBuilding, IPerkService perkService)
        {
            _relicModel = relicModel;
            _relicBuilding = relicBuilding;
            // A null or empty perk code leaves Perk null without calling the perk service.
            Perk = string.IsNullOrEmpty(_relicModel.PerkCode) ? null : perkService.GetPerk(_relicModel.PerkCode);
        }
    }
}
