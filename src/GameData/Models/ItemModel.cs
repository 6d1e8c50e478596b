/*
 * Describes one item kind: its code, type, image, translation keys and a flag to turn off
 * stacking, plus a free string-to-string Settings map whose keys this class does not check.
 * Validate has an empty body, so no field is checked.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Helpers;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class ItemModel : IEntityModel<string>
  {
    public string Code { get; set; }
    public ItemType Type { get; set; }
    public string Image { get; set; }
    public string TitleTranslation { get; set; }
    public string DescriptionTranslation { get; set; }

    public bool DisableStack { get; set; }

    public Dictionary<string, string> Settings { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
    }
  }
}
