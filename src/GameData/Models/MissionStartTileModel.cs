/*
 * Plain data placing a tile by code, at a point and with a rotation.
 */
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class MissionStartTileModel
  {
    public Point Point { get; set; }

    public string TileCode { get; set; }
    public Rotation Rotation { get; set; }
  }
}
