/*
 * Describes a relic linked to a building code, with a perk code, circle perk multiplier, sphere
 * animation, title and active and inactive images.
 */
namespace Orx.Core.GameData.Interfaces {
    public interface IRelicModel : IEntityModel, IEntityModel<string> {
        string BuildingCode { get; }
        string SphereSpriteAnimationCode { get; }
        float CirclePerkMultiplier { get; }
        string PerkCode { get; }
        string TitleTranslation { get; }
        string ActiveImage { get; }
        string InactiveImage { get; }
    }
}
