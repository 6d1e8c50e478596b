/*
 * Resolves an enum attribute's effective value from upgrades: the first upgrade whose
 * AttributeCode matches supplies a ReplaceEnum name, which replaces the basic value if it parses
 * as T.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    public abstract class BaseEnumEntityAttribute<T> where T: struct, Enum
    {
        protected T CalculateValue(List<AttributeUpgradeModel> allUpgrades, AttributeEnum attributeModelCode, T basicValue)
        {
            string replacer = GetReplaceEnum(allUpgrades, attributeModelCode);

            T result;
            // An empty, null or unparsable name from that first match falls back to basicValue;
            // later matches are never consulted, and a null upgrade list also yields basicValue.
            if (!string.IsNullOrEmpty(replacer) && Enum.TryParse(replacer, out T parseResult))
                result = parseResult;
            else
                result = basicValue;

            return result;
        }

        private static string GetReplaceEnum(List<AttributeUpgradeModel> allUpgrades, AttributeEnum attributeCode)
        {
            if (allUpgrades == null)
                return null;

            for (var i = 0; i < allUpgrades.Count; i++)
            {
                var upgrade = allUpgrades[i];

                if(upgrade.AttributeCode!=attributeCode)
                    continue;

                return upgrade.ReplaceEnum;
            }

            return null;
        }
    }
}
