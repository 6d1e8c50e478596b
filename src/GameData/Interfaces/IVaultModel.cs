/*
 * Extends the building contract with a reward code, several area-effect perk codes, icon names,
 * window texts and an RGBA colour held as bytes.
 */
namespace Orx.Core.GameData.Interfaces {
    public interface IVaultModel : IBuildingModel {
        string RewardCode { get; }
        string[] AreaEffectPerkCodes { get; }
        string IndicatorIconName { get; }
        string MiniMapIconName { get; }
        string WindowTitleTranslation { get; }
        string HeaderImage { get; }
        string VaultOpenViewCode { get; }
        byte[] ColorRgba32 { get; }
    }
}
