/*
 * Describes a village building whose base is parameterized by ElementCode rather than String,
 * adding a translation key, an icon and perk codes.
 */
using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class VillageModel : BaseBuildingModel<ElementCode>
    {
        public string OrxSideDescriptionTranslation { get; set; }
        public string Icon { get; set; }
        public string[] PerkCodes { get; set; }
    }
}
