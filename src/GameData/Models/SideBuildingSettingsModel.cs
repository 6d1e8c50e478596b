/*
 * One side building entry: its candidate building codes, a count, the side sets and a hidden flag.
 */
using System;

using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SideBuildingSettingsModel
    {
        public string[] BuildingCodes { get; set; }

        public int Count { get; set; }

        public SideSetModel[] SideSets { get; set; }

        public bool IsHidden { get; set; }
    }
}
