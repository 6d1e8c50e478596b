/*
 * Describes a perk: translation keys, image, category, a stacking flag, target kinds and tags, a
 * hidden flag and attribute upgrades. Validate has an empty body, so no field, including Upgrades,
 * is checked.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class PerkModel : IPerkData
  {
    public string Code { get; set; }
    public string TitleTranslation { get; set; }
    public string DescriptionTranslation { get; set; }
    public string Image { get; set; }
    public PerkCategory PerkCategory { get; set; }

    public bool CanStack { get; set; }
    public List<PerkTarget> Targets { get; set; }
    public string[] TargetTags { get; set; }
    public bool IsHidden { get; set; }

    public AttributeUpgradeModel[] Upgrades { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
    }
  }
}
