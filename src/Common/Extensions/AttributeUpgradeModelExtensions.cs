/*
 * Reads an upgrade's AddFlat as a whole level, defaulting to 1 when unset; 2.9 truncates to 2.
 */
using System;
using Orx.Core.GameData.Models;

namespace Orx.Core.Common.Extensions
{
    public static class AttributeUpgradeModelExtensions
    {
        public static Int32 GetEmpoverLevel(this AttributeUpgradeModel upgradeModel)
        {
            return (Int32)(upgradeModel.AddFlat ?? 1f);
        }
    }
}
