/*
 * Serializable set of preset and atlas names for an element's visuals, with no validation or
 * derived values.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class ElementEffectModel
    {
        public string ColorSwapOutputPreset { get; set; }
        public string ElementalAnimationAtlas { get; set; }
        public string ElementVfxPreset { get; set; }
        public string UiElementVfxPreset { get; set; }
    }
}
