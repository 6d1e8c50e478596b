/*
 * Holds a card's gold-per-tick value and a nullable total gold value.
 */
using System;

namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class CardGoldSpecModel
  {
    public string Code { get; set; }
    public int GoldPerTick { set; get; }
    public int? TotalGold { set; get; }
  }
}
