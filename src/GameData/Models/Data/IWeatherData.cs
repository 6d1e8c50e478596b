/*
 * Describes weather with a title, description, image, mission perk codes and an integer value per
 * element code.
 */
using Orx.Core.GameData.Enums;
using System.Collections.Generic;

namespace Orx.Core.GameData.Models.Data {
    public interface IWeatherData {
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string Image { get; }
        string[] MissionPerkCodes { get; }
        Dictionary<ElementCode, int> Elements { get; }
    }
}
