using System;
using System.Collections.Generic;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine.Pool;

namespace Orx.Core.Domain.EntityAttributes
{
    /// <summary>
    /// List attribute with no current value. Upgrades can only put strings in front of the basic
    /// list, and most of the numeric operations throw.
    /// </summary>
    public class StringListEntityAttribute : IEntityAttribute<string[]>
    {
        /// <summary>
        /// The default list is null, so an attribute built without a basic list starts with a null
        /// Value.
        /// </summary>
        private const string[] DefaultStringListValue = null;

        private readonly IEntityToAttribute<string[]> _entity;
        private readonly AttributeEnum _attributeCode;

        private string[] _basicValue;
        public string[] BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        private string[] _value;
        public string[] Value
        {
            get => _value;
            private set
            {
                // The comparison goes through the IsEqualTo extension, and the previous value is
                // always reported as null.
                if (!_value.IsEqualTo(value))
                {
                    _value = value; 
                    _entity.AttributeValueChanged(_attributeCode, Value, null);
                }
            }
        }

        public string[] CurrentValue
        {
            get => throw new NotSupportedException("StringListEntityAttribute does not have CurrentValue");
        }

        /// <summary>
        /// Attribute has current value
        /// </summary>
        /// <param name="entity">Our unit or attack</param>
        /// <param name="entityAttributeModel">Attack attribute model</param>
        /// <param name="attributeModel">Attribute model</param>
        /// <param name="initialUpgrades">Initial item upgrade if exists</param>
        public StringListEntityAttribute(IEntityToAttribute<string[]> entity, EntityAttributeModel entityAttributeModel, AttributeModel attributeModel, List<AttributeUpgradeModel> initialUpgrades) : this(entity, attributeModel, entityAttributeModel.BasicList, initialUpgrades)
        {
        }

        /// <summary>
        /// Attribute without Basic value
        /// </summary>
        /// <param name="entity">Our unit or attack</param>
        /// <param name="attributeModel">Attribute model</param>
        /// <param name="initialUpgrades">Initial item upgrade if exists</param>
        public StringListEntityAttribute(IEntityToAttribute<string[]> entity, AttributeModel attributeModel, List<AttributeUpgradeModel> initialUpgrades) : this(entity, attributeModel, DefaultStringListValue, initialUpgrades)
        {
        }

        private StringListEntityAttribute(IEntityToAttribute<string[]> entity, AttributeModel attributeModel, string[] defaultValue, List<AttributeUpgradeModel> initialUpgrades)
        {
            _entity = entity;
            _attributeCode = attributeModel.Code;
            _basicValue = defaultValue;
            _value = CalculateValue(initialUpgrades, _attributeCode, defaultValue);
        }

        /// <summary>
        /// Apply all upgrades to attribute
        /// </summary>
        /// <param name="totalAttributeUpgrades">All item upgrades</param>
        /// <param name="newUpgrade"></param>
        public void ApplyUpgrade(List<AttributeUpgradeModel> totalAttributeUpgrades, AttributeUpgradeModel newUpgrade)
        {
            Value = CalculateValue(totalAttributeUpgrades, _attributeCode, BasicValue);
        }

        private static string[] CalculateValue(List<AttributeUpgradeModel> allUpgrades, AttributeEnum attributeCode, string[] basicValue)
        {
            if (allUpgrades == null)
            {
                return basicValue;
            }

            var allCount = allUpgrades.Count;
            if (allCount == 0)
            {
                return basicValue;
            }

            // Pooled list returned by the using block. ToArray copies it, so the returned array
            // does not share the pooled storage.
            using (CollectionPool<List<string>, string>.Get(out var resultList))
            {
                for (var i = 0; i < allCount; i++)
                {
                    var upgrade = allUpgrades[i];
                    if (upgrade.AttributeCode == attributeCode)
                    {
                        var stringToAdd = upgrade.AddFirstToStringList;
                        if (!string.IsNullOrEmpty(stringToAdd))
                        {
                            // Upgrade strings come first, in upgrade order, followed by the basic
                            // list. Null or empty strings are skipped.
                            resultList.Add(stringToAdd);
                        }
                    }
                }

                // When no upgrade adds a string, basicValue itself is returned rather than a copy.
                if (resultList.Count == 0)
                {
                    return basicValue;
                }

                if (basicValue != null)
                {
                    resultList.AddRange(basicValue);
                }

                return resultList.ToArray();
            }
        }

        /// <summary>
        /// Not supported method, to attack list use Reset method
        /// </summary>
        /// <param name="newValue"></param>
        public void SetValue(string[] newValue)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported method, use ApplyUpgrade method instead of it
        /// </summary>
        /// <param name="newCurrentValue"></param>
        public void SetCurrentValue(string[] newCurrentValue)
        {
            throw new NotSupportedException("StringListEntityAttribute does not have CurrentValue");
        }

        /// <summary>
        /// Not supported method, use ApplyUpgrade method instead of it
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public string[] AddToAttributeBasicValue(string[] value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported method, use ApplyUpgrade method instead of it
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public string[] AddToAttributeValue(string[] value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported method, use ApplyUpgrade method instead of it
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public string[] AddToAttributeCurrentValue(string[] value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reset attribute with new model if item level changed
        /// </summary>
        /// <param name="entityAttributeModel"></param>
        /// <param name="totalAttributeUpgrades"></param>
        /// <param name="latestUpgrades"></param>
        public void Reset(EntityAttributeModel entityAttributeModel, List<AttributeUpgradeModel> totalAttributeUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            ResetInner(entityAttributeModel.BasicList, totalAttributeUpgrades);
        }

        /// <summary>
        /// Reset attribute by default value if attribute present then call ApplyUpgrade if there are any attributeUpgradeModels
        /// </summary>
        /// <param name="attributeUpgradeModels"></param>
        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            ResetInner(DefaultStringListValue, attributeUpgradeModels);
        }

        /// <summary>
        /// Not supported method, StringListEntityAttribute does not have CurrentValue
        /// </summary>
        public void ResetCurrentValueToValue()
        {
            throw new NotSupportedException("StringListEntityAttribute does not have CurrentValue");
        }

        /// <summary>
        /// Not supported method, StringListEntityAttribute does not have default value
        /// </summary>
        /// <returns></returns>
        public bool IsValueDefault()
        {
            throw new NotSupportedException();
        }

        private void ResetInner(string[] newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;
            if (attributeUpgradeModels != null && attributeUpgradeModels.Count > 0)
            {
                ApplyUpgrade(attributeUpgradeModels, null);
                return;
            }

            // Without upgrades Value is set to the same array reference as BasicValue.
            Value = newBasicValue;
        }
    }
}
