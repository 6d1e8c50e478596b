/*
 * Maps each road shape to tile codes for the listed biomes, with one code per rotation for four
 * shapes. Crossway_X4 holds a single code with no rotation map.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class RoadsModel
  {
    public BiomeCode[] Biomes { get; set; }
    public Dictionary<Rotation, string> DeadEnd { get; set; }
    public Dictionary<Rotation, string> Straight { get; set; }
    public Dictionary<Rotation, string> Curve { get; set; }
    public Dictionary<Rotation, string> Crossway_X3 { get; set; }
    public string Crossway_X4 { get; set; }
  }
}
