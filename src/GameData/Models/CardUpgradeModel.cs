/*
 * Serializable holder for one UpgradeList string array, with no logic or defaults.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class CardUpgradeModel
    {
        public string[] UpgradeList { get; set; }
    }
}
