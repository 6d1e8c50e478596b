/*
 * Converts a color stored as a list of bytes into Unity's Color or Color32, or into a hex string.
 * Each conversion reads indexes 0 to 2, so the list needs at least three entries.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// This is Model file to Read all Color data from Json file
    /// </summary>
    [Serializable]
    public class Color32DataModel
    {
        public List<byte> Color { get; set; }

        public static implicit operator Color(Color32DataModel colorData)
        {
            // A list of three bytes counts as opaque, with alpha 255. For example, [255, 128, 0]
            // becomes Color (1, 0.502, 0, 1).
            int alpha = colorData.Color.Count <= 3 ? byte.MaxValue : colorData.Color[3];

            return new Color(colorData.Color[0] / (float) byte.MaxValue,
                             colorData.Color[1] / (float) byte.MaxValue,
                             colorData.Color[2] / (float) byte.MaxValue,
                             alpha / (float) byte.MaxValue);
        }

        public static implicit operator Color32(Color32DataModel colorData)
        {
            int alpha = colorData.Color.Count <= 3 ? byte.MaxValue : colorData.Color[3];

            return new Color32(colorData.Color[0],
                               colorData.Color[1],
                               colorData.Color[2],
                               (byte)alpha);
        }

        /// <summary>
        /// Alpha is left out: both [255, 128, 0] and [255, 128, 0, 64] give "FF8000".
        /// </summary>
        public string ToHex()
        {
            return $"{Color[0]:X2}{Color[1]:X2}{Color[2]:X2}";
        }

    }
}
