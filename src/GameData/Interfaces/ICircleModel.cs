/*
 * Describes a string-coded circle with a title, relic slot count, perk template code, and inactive
 * and active images.
 */
namespace Orx.Core.GameData.Interfaces {
    public interface ICircleModel : IEntityModel, IEntityModel<string> {
        string TitleTranslation { get; }
        int RelicSlots { get; }
        string PerkTemplateCode { get; }
        string CircleInactiveImage { get; }
        string CircleActiveImage { get; }
    }
}
