/*
 * Builds perk description text, and the argument arrays for its format placeholders, from perk
 * upgrade data held in GameDataManager. The public overloads lead into two private methods.
 * StringFormatParameters turns an upgrade list into format arguments and recurses into a buff's
 * perk for AddBuffOnDamage entries. GetPerkFormattedDescription either fills a translated
 * description with those arguments or, when there is no description, writes one line per upgrade
 * using attribute titles. Results depend on the data loaded in the GameDataManager and
 * LocalizationDataManager singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Orx.Core.Common.Extensions;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.LocalizationData;

namespace SceneMain.Helpers
{
    public static class PerkViewHelper
    {
        private const string AttributeUpgradeFormatString = "{0} {1}";
        private const string PercentAttributeUpgradeFormatString = "{0}% {1}";

        /// <summary>
        /// Returns null when the buff has no perk code, so GetItem is only reached with a non-empty
        /// code.
        /// </summary>
        public static PerkModel GetPerkModelFromBuff(BuffModel buffModel)
        {
            if (string.IsNullOrEmpty(buffModel.PerkCode) == false) return GameDataManager.Instance.Perks.GetItem(buffModel.PerkCode);
            return null;
        }
        
        public static string GetPerkFormattedDescription(Perk perk)
        {
            return GetPerkFormattedDescription(perk.DescriptionTranslation, perk.Upgrades);
        }
        
        public static string GetPerkFormattedDescription(IPerkData perkData)
        {
            return GetPerkFormattedDescription(perkData.DescriptionTranslation, perkData.Upgrades);
        }
        
        public static object[] GetStringFormatParameters(PerkModel perkModel)
        {
            return StringFormatParameters(perkModel.Upgrades);
        }
        
        public static object[] GetStringFormatParameters(Perk perk)
        {
            return StringFormatParameters(perk.Upgrades);
        }

        /// <summary>
        /// Merges the upgrades of every perk by attribute before rendering. For example, two perks
        /// that give +5 and +3 flat to the same attribute produce a single line of 8.
        /// </summary>
        public static string GetPerksFormattedDescriptionWithUnitedUpgrades(IList<Perk> perks)
        {
            var unitedUpgrades = new Dictionary<AttributeEnum, AttributeUpgradeModel>();
            foreach (var perk in perks)
            {
                foreach (var perkUpgrade in perk.Upgrades)
                {
                    if (unitedUpgrades.TryGetValue(perkUpgrade.AttributeCode, out var unitedUpgrade))
                    {
                        // A null total means there is no flat part yet; the value is assigned
                        // rather than added, because adding to a null nullable gives null.
                        if (perkUpgrade.AddFlat != null)
                        {
                            if (unitedUpgrade.AddFlat == null) unitedUpgrade.AddFlat = perkUpgrade.AddFlat.Value;
                            else unitedUpgrade.AddFlat += perkUpgrade.AddFlat.Value;
                        }

                        if (perkUpgrade.AddPercent != null)
                        {
                            if (unitedUpgrade.AddPercent == null) unitedUpgrade.AddPercent = perkUpgrade.AddPercent.Value;
                            else unitedUpgrade.AddPercent += perkUpgrade.AddPercent.Value;
                        }
                    }
                    else
                    {
                        // On an attribute's first sighting, a new model is created with the values
                        // copied, so later sums go into this entry rather than into the perk's own
                        // upgrade.
                        var newAttrUpgrade = new AttributeUpgradeModel
                        {
                            AttributeCode = perkUpgrade.AttributeCode,
                            AddFlat = perkUpgrade.AddFlat,
                            AddPercent = perkUpgrade.AddPercent
                        };
                        unitedUpgrades.Add(perkUpgrade.AttributeCode, newAttrUpgrade);
                    }
                }
            }

            var upgList = unitedUpgrades.Values.ToList();
            // A null description forces the per-attribute line layout, since merged upgrades have
            // no single description text to fill.
            return GetPerkFormattedDescription(null, upgList);
        }

        /// <summary>
        /// Treats perks[0] as the layout and sums the upgrade at each index across all perks, so
        /// every perk must have at least as many upgrades, in the same order. An empty list throws.
        /// For example, [+5] and [+3] give args [8]. An index with neither value set stays null.
        /// </summary>
        public static object[] GetStringFormatParameters(IList<Perk> perks)
        {
            var upgrades = perks[0].Upgrades;
            var count = upgrades.Count;
            var args = new object[count];
            for (var i = 0; i < count; i++)
            {
                // Sum over nullable values skips nulls. The lambda captures i, but Sum runs at
                // once, so it sees the current index.
                if (upgrades[i].AddFlat != null) args[i] = perks.Sum(x => x.Upgrades[i].AddFlat);
                else if (upgrades[i].AddPercent != null) args[i] = perks.Sum(x => x.Upgrades[i].AddPercent);
            }

            return args;
        }

        /// <summary>
        /// A single code goes through the Perk overload, which expands AddBuffOnDamage entries. For
        /// several codes, every upgrade is flattened in order without that expansion.
        /// </summary>
        public static object[] GetStringFormatParameters(string[] perkCodes)
        {
            if (perkCodes == null) return Array.Empty<object>();

            if (perkCodes.Length == 1)
            {
                var perk = GameDataManager.Instance.Perks.GetItem(perkCodes[0]);
                return GetStringFormatParameters(perk);
            }

            // For example, perk A with 2 upgrades and perk B with 1 give 3 arguments: indices 0
            // and 1 come from A, and index 2 comes from B.
            var perks = perkCodes.Select(x => GameDataManager.Instance.Perks.GetItem(x)).ToArray();
            var upgradesCount = perks.Sum(x => x.Upgrades.Length);
            var args = new object[upgradesCount];
            var argIndex = 0;
            for (var i = 0; i < perks.Length; i++)
            {
                var upgradesLength = perks[i].Upgrades.Length;
                for (var j = 0; j < upgradesLength; j++)
                {
                    var upgrade = perks[i].Upgrades[j];
                    if (upgrade.AddFlat != null) args[argIndex] = upgrade.AddFlat.Value;
                    else if (upgrade.AddPercent != null) args[argIndex] = upgrade.AddPercent.Value;
                    else args[argIndex] = string.Empty;
                    argIndex++;
                }
            }

            return args;
        }

        /// <summary>
        /// Produces one argument per upgrade, except that an AddBuffOnDamage upgrade is replaced in
        /// place by the arguments of its buff's perk, found through the recursive call.
        /// </summary>
        private static object[] StringFormatParameters(IList<AttributeUpgradeModel> perkUpgrades)
        {
            if (perkUpgrades == null) return Array.Empty<object>();
            var upgradesCount = perkUpgrades.Count;
            // The extra 5 slots of capacity leave room for arguments spliced in from buff perks.
            var list = new List<object>(upgradesCount + 5);
            for (var i = 0; i < upgradesCount; i++)
            {
                var upgrade = perkUpgrades[i];
                var attributeCode = upgrade.AttributeCode;
                switch (attributeCode)
                {
                    case AttributeEnum.AddBuffOnDamage:
                    {
                        // If any of the four lookups fails, nothing is added for this upgrade, so
                        // any later placeholder indices shift down by one.
                        if (string.IsNullOrEmpty(upgrade.AddFirstToStringList) ||
                            GameDataManager.Instance.Buffs.TryGetItem(upgrade.AddFirstToStringList, out var buff) == false ||
                            string.IsNullOrEmpty(buff.PerkCode) || GameDataManager.Instance.Perks.TryGetItem(buff.PerkCode, out var buffPerk) == false) break;
                        list.AddRange(StringFormatParameters(buffPerk.Upgrades));
                        break;
                    }
                    default:
                        // Prefers the flat value, then the percent. If neither is set, null is
                        // added and renders as an empty string.
                        list.Add(upgrade.AddFlat ?? upgrade.AddPercent);
                        break;
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// With no description, this lists the upgrades grouped by attribute, ordering attributes
        /// by Group and then SortOrder. Upgrades whose attribute is missing or has no title produce
        /// no line.
        /// </summary>
        private static string GetPerkFormattedDescription(string descriptionTranslation, IList<AttributeUpgradeModel> upgrades)
        {
            var textBuilder = new StringBuilder();
            if (string.IsNullOrEmpty(descriptionTranslation))
            {
                var attributeModels = GameDataManager.Instance.Attributes.Values.Where(x => string.IsNullOrEmpty(x.TitleTranslation) == false).OrderBy(x => x.Group).ThenBy(x => x.SortOrder);
                foreach (var attributeModel in attributeModels)
                {
                    var currAttrModelUpgrades = upgrades.Where(x => x.AttributeCode == attributeModel.Code);
                    foreach (var attributeUpgradeModel in currAttrModelUpgrades)
                    {
                        if (attributeUpgradeModel.AddFlat != null)
                        {
                            string numberWithSign;
                            switch (attributeModel.Type)
                            {
                                case AttributeType.FloatOnly:
                                case AttributeType.IntegerFlatOnly:
                                    // Flat-only attribute types show the flat value converted to
                                    // an integer.
                                    numberWithSign = MathHelper.ConvertFloatToIntWithoutOverflow(attributeUpgradeModel.AddFlat.Value).ToNumberWithSign();
                                    break;
                                default:
                                    numberWithSign = attributeUpgradeModel.AddFlat.Value.ToNumberWithSign();
                                    break;
                            }

                            // IntegerPercentage attributes show a flat value with a % sign; for
                            // example, a flat 5 renders as "5% Title", with the sign that
                            // ToNumberWithSign adds.
                            var upgradeFormat = attributeModel.AttributeFormat == AttributeFormat.IntegerPercentage
                                ? PercentAttributeUpgradeFormatString
                                : AttributeUpgradeFormatString;
                            textBuilder.AppendLine(string.Format(upgradeFormat, numberWithSign, LocalizationDataManager.Translate(attributeModel.TitleTranslation)));
                        }

                        if (attributeUpgradeModel.AddPercent != null)
                        {
                            var numberWithSign = attributeUpgradeModel.AddPercent.Value.ToNumberWithSign();
                            textBuilder.AppendLine(string.Format(PercentAttributeUpgradeFormatString, numberWithSign, LocalizationDataManager.Translate(attributeModel.TitleTranslation)));
                        }
                    }
                }
            }
            else
            {
                // The translated text is the format string; its {0}, {1} and later placeholders
                // index into the StringFormatParameters output, in upgrade order.
                textBuilder.AppendLine(string.Format(LocalizationDataManager.Translate(descriptionTranslation), StringFormatParameters(upgrades)));
            }

            // TrimEnd removes the newline left by the last AppendLine, along with any other
            // trailing whitespace.
            return textBuilder.ToString().TrimEnd();
        }
    }
}
