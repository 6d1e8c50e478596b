/*
 * Holds serializable wonder data. Its Settings include keys such as RelicCode that description
 * builders look up, and validation checks nothing.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class WonderModel : IWonderModel
  {
    public string Code { get; set; }
    public string TitleTranslation { get; set; }
    public string DescriptionTranslation { get; set; }
    public string CooldownIcon { get; set; }

    public WonderType Type { get; set; }
    public int Bounty { get; set; }
    public Dictionary<string, string> Settings { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
    }
  }
}
