using System;

using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// This is Model file to Read all AttributeUpgrade data from Json file
    /// </summary>
    [Serializable]
    public class AttributeUpgradeModel
    {
        public AttributeEnum AttributeCode { get; set; }

        /// <summary>
        /// Nullable, so an adjustment absent from the data can be told apart from an explicit zero.
        /// </summary>
        public float? AddFlat { get; set; }

        public float? AddPercent { get; set; }

        public bool DisableCurrentValueIncrement { get; set; }

        public string ReplaceEnum { get; set; }

        /// <summary>
        /// Nullable, so an absent setting is distinct from an explicit false.
        /// </summary>
        public bool? SetPersistentValue { get; set; }

        public string AddFirstToStringList { get; set; }
    }
}
