/*
 * Holds a serializable integer X and Y pair. The empty constructor leaves both at zero.
 */
using System;

namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class XYModel
  {
    public int X { get; set; }
    public int Y { get; set; }

    public XYModel() { }

    public XYModel(int x, int y)
    {
      X = x;
      Y = y;
    }
  }
}
