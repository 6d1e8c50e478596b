/*
 * Describes a perk: texts, image, category, stacking flag, targets and target tags, hidden flag
 * and attribute upgrades. Every property here is settable after creation.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IPerkData : IEntityModel {
        string TitleTranslation { get; set; }
        string DescriptionTranslation { get; set; }
        string Image { get; set; }
        PerkCategory PerkCategory { get; set; }
        bool CanStack { get; set; }
        List<PerkTarget> Targets { get; set; }
        string[] TargetTags { get; set; }
        bool IsHidden { get; set; }
        AttributeUpgradeModel[] Upgrades { get; set; }
    }
}
