/*
 * One vault entry: its candidate vault codes, distance, count, and hidden and unknown-type flags.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class VaultSettingsModel
    {
        public string[] VaultCodes { get; set; }

        public int Distance { get; set; }

        public int Count { get; set; }

        public bool IsHidden { get; set; }

        public bool IsUnknowType { get; set; }
    }
}
