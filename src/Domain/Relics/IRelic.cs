/*
 * Relic entity data: sphere animation code, circle perk multiplier, element, translated title,
 * active and inactive images, and its relic building and perk.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Relics
{
    public interface IRelic : IEntity
    {
        string SphereSpriteAnimationCode { get; }
        float CirclePerkMultiplier { get; }
        ElementCode Element { get; }
        string TitleTranslation { get; }
        string ActiveImage { get; }
        string InactiveImage { get; }
        RelicBuilding RelicBuilding { get; }
        Perk Perk { get; }
    }
}
