/*
 * Builds perks from game data in two ways: by blending the attribute totals of several entities,
 * each weighted by a ratio, or by scaling a perk template's upgrades by one factor. Both paths end
 * in a Perk that keeps the template's code and template and carries a new list or array of
 * AttributeUpgradeModel. MultiplyAttributeUpgradeModels returns fresh models and leaves its input
 * unchanged, while UnionAttributeUpgradeModels changes the models of its first array in place. No
 * state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers
{
    public static class PerkHelper
    {
        /// <summary>
        /// Looks up the template by code and hands off to the overload below, so both overloads
        /// produce the same perk.
        /// </summary>
        public static Perk GetCombinedAttributesPerk(List<Tuple<IEntityToCombine, float>> entitiesToCombineWithRatio, string perkTemplateCode, IGameDataManager gameDataManager)
        {
            var perkTemplateModel = gameDataManager.PerkTemplates.GetItem(perkTemplateCode);
            var perk = GetCombinedAttributesPerk(entitiesToCombineWithRatio, perkTemplateModel, gameDataManager);
            return perk;
        }

        /// <summary>
        /// Goes through every attribute in game data, not only those the entities carry, and makes
        /// one flat upgrade per combinable attribute whose weighted sum is not zero. An empty
        /// entity list gives a perk with no upgrades.
        /// </summary>
        public static Perk GetCombinedAttributesPerk(List<Tuple<IEntityToCombine, float>> entitiesToCombineWithRatio, PerkTemplateModel perkTemplate, IGameDataManager gameDataManager)
        {
            var newAttributeUpgrades = new List<AttributeUpgradeModel>();
            foreach (var attributeModel in gameDataManager.Attributes.Values)
            {
                if (!attributeModel.CanCombine)
                {
                    continue;
                }

                var attributeValueSum = 0f;
                // Sums total value times ratio over all entities. For example, values 10 and 4
                // with ratios 0.5 and 0.25 give 5 + 1 = 6. Integer attributes are read as int and
                // widened to float before they are weighted.
                switch (attributeModel.Type)
                {
                    case AttributeType.IntegerFlatOnly:
                    case AttributeType.IntegerFlatPercent:
                        {
                            foreach (var entityToCombineWithRatio in entitiesToCombineWithRatio)
                            {
                                var attributeValue = entityToCombineWithRatio.Item1.GetTotalAttributeValue<int>(attributeModel.Code);
                                attributeValueSum += attributeValue * entityToCombineWithRatio.Item2;
                            }

                            break;
                        }

                    case AttributeType.FloatOnly:
                    case AttributeType.FloatPercent:
                        {
                            foreach (var entityToCombineWithRatio in entitiesToCombineWithRatio)
                            {
                                var attributeValue = entityToCombineWithRatio.Item1.GetTotalAttributeValue<float>(attributeModel.Code);
                                attributeValueSum += attributeValue * entityToCombineWithRatio.Item2;
                            }

                            break;
                        }

                    default:
                        // This is reached for a combinable attribute of any other type, even when
                        // the entity list is empty, so one such attribute in game data makes every
                        // call throw.
                        throw new NotSupportedException();
                }

                // A sum of exactly zero adds no upgrade, so attributes that cancel out or are
                // absent from all entities are left out of the perk.
                if (attributeValueSum != 0)
                {
                    // The sum is stored as AddFlat for all four types, with AddPercent left unset.
                    var newAttributeUpgrade = new AttributeUpgradeModel
                    {
                        AttributeCode = attributeModel.Code,
                        AddFlat = attributeValueSum
                    };

                    newAttributeUpgrades.Add(newAttributeUpgrade);
                }
            }

            return new Perk(perkTemplate.Code, perkTemplate, newAttributeUpgrades);
        }

        public static Perk GetAttributeMultipliedPerk(PerkTemplateModel perkTemplateModel, float attributeMultiplier)
        {
            var multiplyingAttributeUpgrades = MultiplyAttributeUpgradeModels(perkTemplateModel.Upgrades, attributeMultiplier);
            return new Perk(perkTemplateModel.Code, perkTemplateModel, multiplyingAttributeUpgrades);
        }

        /// <summary>
        /// Returns a new array of new models, so the template's own upgrades stay unchanged. Only
        /// AttributeCode, AddFlat and AddPercent are set on each copy, and a value that is null
        /// stays null. For example, AddFlat 4 with multiplier 1.5 gives 6.
        /// </summary>
        public static AttributeUpgradeModel[] MultiplyAttributeUpgradeModels(AttributeUpgradeModel[] upgradeModels, float attributeMultiplier)
        {
            var upgradesNum = upgradeModels.Length;
            var multipliedUpgradesResult = new AttributeUpgradeModel[upgradesNum];
            for (var i = 0; i < upgradesNum; i++)
            {
                var upgrade = upgradeModels[i];
                var multipliedUpgrade = new AttributeUpgradeModel();
                multipliedUpgrade.AttributeCode = upgrade.AttributeCode;
                if (upgrade.AddFlat.HasValue)
                {
                    multipliedUpgrade.AddFlat = upgrade.AddFlat * attributeMultiplier;
                }

                if (upgrade.AddPercent.HasValue)
                {
                    multipliedUpgrade.AddPercent = upgrade.AddPercent * attributeMultiplier;
                }

                multipliedUpgradesResult[i] = multipliedUpgrade;
            }

            return multipliedUpgradesResult;
        }

        /// <summary>
        /// Adds into the models of the first array in place. For each one, the first entry in
        /// upgradesToAdd with the same AttributeCode is used, and any later duplicates are ignored.
        /// Codes found only in upgradesToAdd are not appended.
        /// </summary>
        public static void UnionAttributeUpgradeModels(this AttributeUpgradeModel[] upgrades, AttributeUpgradeModel[] upgradesToAdd)
        {
            var length = upgrades.Length;
            for (var i = 0; i < length; i++)
            {
                var upgrade = upgrades[i];
                var upgradeToAdd = upgradesToAdd.FirstOrDefault(x => x.AttributeCode == upgrade.AttributeCode);
                if (upgradeToAdd == null)
                {
                    continue;
                }

                // A value is added only when both sides have it. An upgrade whose AddFlat or
                // AddPercent is null stays null, even if the other side has a value.
                if (upgrade.AddFlat.HasValue)
                {
                    if (upgradeToAdd.AddFlat.HasValue)
                    {
                        upgrade.AddFlat += upgradeToAdd.AddFlat;
                    }
                }

                if (upgrade.AddPercent.HasValue)
                {
                    if (upgradeToAdd.AddPercent.HasValue)
                    {
                        upgrade.AddPercent += upgradeToAdd.AddPercent;
                    }
                }
            }
        }
    }
}
