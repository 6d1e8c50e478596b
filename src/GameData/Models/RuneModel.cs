/*
 * Describes a rune: its type, the entity types it targets, the perk it grants, and an optional
 * highlight colour stored as three nullable channels.
 */
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class RuneModel
  {
    public string Code { get; set; }
    public RuneType Type { get; set; }
    public EntityType[] TargetEntityTypes { get; set; }
    public string PerkCode { get; set; }

    public float? RuneHighlightColor_R { get; set; }
    public float? RuneHighlightColor_G { get; set; }
    public float? RuneHighlightColor_B { get; set; }

    public Color RuneHighlightColor
    {
      get
      {
        // White is returned unless all three channels are set. Example: R = 1 and G = 0.5 with B
        // unset gives white, not a partial colour.
        if (RuneHighlightColor_R.HasValue)
        {
          if (RuneHighlightColor_G.HasValue)
          {
            if (RuneHighlightColor_B.HasValue)
            {
              // The three-argument Unity Color constructor sets alpha to 1.
              return new Color(RuneHighlightColor_R.Value, RuneHighlightColor_G.Value, RuneHighlightColor_B.Value);
            }
          }
        }

        return Color.white;
      }
    }
  }
}
