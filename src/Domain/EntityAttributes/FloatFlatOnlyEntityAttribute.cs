/*
 * Holds a float game attribute in three layers. A basic value comes from data. A value equals
 * basic plus every matching flat upgrade, kept within optional min and max bounds. When the model
 * allows it, a current value stays at or below that value. Upgrades and resets recompute the value
 * from basic, report it to the owning entity through AttributeValueChanged, and then move the
 * current value: it rises by the same amount when the value grows and is cut down when the value
 * drops under it.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    public class FloatFlatOnlyEntityAttribute : IEntityAttribute<float>
    {
        private readonly IEntityToAttribute<float> _entity;
        private readonly AttributeEnum _attributeCode;
        /// <summary>
        /// Null means the model has no default; ResetToDefault then throws and IsValueDefault
        /// returns false.
        /// </summary>
        private readonly float? _attributeDefaultValue;
        private readonly bool _hasCurrentValue;
        /// <summary>
        /// Either bound may be null; lifted comparisons against a null bound are false, so that
        /// side is never clamped.
        /// </summary>
        private readonly float? _minValue;
        private readonly float? _maxValue;

        private float _basicValue;
        public float BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        private float _value;
        public float Value
        {
            get => _value;
            private set
            {
                // Two strict comparisons mean the entity is told only of a real change, and a
                // repeat of the same value sends nothing.
                if (_value > value || _value < value)
                {
                    var previousValue = _value;
                    _value = value;
                    _entity.AttributeValueChanged(_attributeCode, _value, previousValue);
                }
            }
        }

        private float _currentValue;
        public float CurrentValue
        {
            get => _currentValue;
            private set
            {
                if (_currentValue > value || _currentValue < value)
                {
                    _currentValue = value;
                }
            }
        }

        /// <summary>
        /// Attribute has current value
        /// </summary>
        /// <param name="entity">Our unit or attack</param>
        /// <param name="entityAttributeModel">Attack attribute model</param>
        /// <param name="attributeModel">Attribute model</param>
        /// <param name="initialUpgrades">Initial item upgrade if exists</param>
        public FloatFlatOnlyEntityAttribute(IEntityToAttribute<float> entity, EntityAttributeModel entityAttributeModel, AttributeModel attributeModel, List<AttributeUpgradeModel> initialUpgrades) : this(entity, attributeModel, GetInitialValue(entityAttributeModel.BasicValue, attributeModel.Code), initialUpgrades)
        {
        }

        /// <summary>
        /// Attribute without Basic value
        /// </summary>
        /// <param name="entity">Our unit or attack</param>
        /// <param name="attributeModel">Attribute model</param>
        /// <param name="initialUpgrades">Initial item upgrade if exists</param>
        public FloatFlatOnlyEntityAttribute(IEntityToAttribute<float> entity, AttributeModel attributeModel, List<AttributeUpgradeModel> initialUpgrades) : this(entity, attributeModel, GetInitialValue(attributeModel.DefaultValue, attributeModel.Code), initialUpgrades)
        {
        }

        /// <summary>
        /// Both public constructors arrive here after GetInitialValue has checked that the chosen
        /// start value is present.
        /// </summary>
        private FloatFlatOnlyEntityAttribute(IEntityToAttribute<float> entity, AttributeModel attributeModel, float defaultValue, List<AttributeUpgradeModel> initialUpgrades)
        {
            _entity = entity;
            _attributeCode = attributeModel.Code;
            _attributeDefaultValue = attributeModel.DefaultValue;
            _hasCurrentValue = attributeModel.HasCurrentValue;
            _minValue = attributeModel.MinValue;
            _maxValue = attributeModel.MaxValue;

            _basicValue = defaultValue;
            // Fields are written directly here, so the entity is not notified of the starting
            // numbers.
            float valueWithUpgrades = CalculateValue(initialUpgrades, attributeModel.Code, defaultValue);
            if (valueWithUpgrades < _minValue)
            {
                valueWithUpgrades = (float)_minValue;
            }
            if (valueWithUpgrades > _maxValue)
            {
                valueWithUpgrades = (float)_maxValue;
            }
            _value = valueWithUpgrades;
            // The current value starts full, equal to the clamped value.
            _currentValue = valueWithUpgrades;
        }

        /// <summary>
        /// Set current value
        /// </summary>
        /// <param name="newCurrentValue"></param>
        public void SetCurrentValue(float newCurrentValue)
        {
            // Attributes whose model lacks HasCurrentValue reject any current value.
            if (!_hasCurrentValue)
            {
                throw new NotSupportedException($"To set value for attribute {_attributeCode} with HasCurrentValue=true newCurrentValue is required!");
            }

            // A request above Value is capped at Value and skips the min and max check; otherwise
            // it is clamped to the bounds. Example: Value 50, min 0: 80 becomes 50 and -5 becomes
            // 0.
            if (newCurrentValue > Value)
            {
                newCurrentValue = Value;
            }
            else
            {
                if (newCurrentValue < _minValue)
                {
                    newCurrentValue = (float)_minValue;
                }
                else if (newCurrentValue > _maxValue)
                {
                    newCurrentValue = (float)_maxValue;
                }
            }

            if (CurrentValue > newCurrentValue || CurrentValue < newCurrentValue)
            {
                CurrentValue = newCurrentValue;
            }
        }

        /// <summary>
        /// Add to default attribute value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public float AddToAttributeBasicValue(float value)
        {
            // Returns the sum only; BasicValue is left unchanged, so the caller must pass the
            // result on to apply it.
            var newBasicValue = BasicValue + value;
            return newBasicValue;
        }

        /// <summary>
        /// Add to recalculated attribute value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public float AddToAttributeValue(float value)
        {
            var newValue = _value + value;
            return newValue;
        }

        /// <summary>
        /// Add to recalculated attribute current value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public float AddToAttributeCurrentValue(float value)
        {
            var newValue = CurrentValue + value;
            return newValue;
        }

        /// <summary>
        /// Apply all upgrades to attribute
        /// </summary>
        /// <param name="totalAttributeUpgrades">All item upgrades</param>
        /// <param name="newUpgrade">New upgrade for the attribute</param>
        public void ApplyUpgrade(List<AttributeUpgradeModel> totalAttributeUpgrades, AttributeUpgradeModel newUpgrade)
        {
            // The value is recomputed from BasicValue over the whole list rather than stacked on
            // the current Value, so passing the same list twice gives the same result.
            var disableCurrentValueIncrement = newUpgrade != null && newUpgrade.DisableCurrentValueIncrement;
            var newValue = CalculateValue(totalAttributeUpgrades, _attributeCode, BasicValue);
            SetValue(newValue, disableCurrentValueIncrement);
        }

        private static float CalculateValue(List<AttributeUpgradeModel> allUpgrades, AttributeEnum attributeCode, float basicValue)
        {
            // A null list means no upgrades, and the basic value is returned untouched.
            if (allUpgrades == null)
            {
                return basicValue;
            }

            var newValue = basicValue;
            var allCount = allUpgrades.Count;
            for (var i = 0; i < allCount; i++)
            {
                var upgrade = allUpgrades[i];
                // Only upgrades for this attribute code count, and only their AddFlat part.
                // Example: basic 10 with flats +2 and +3 gives 15.
                if (upgrade.AttributeCode == attributeCode)
                {
                    if (upgrade.AddFlat != null)
                    {
                        newValue += (float)upgrade.AddFlat;
                    }
                }
            }

            return newValue;
        }

        /// <summary>
        /// Reset attribute with new model if item level changed
        /// </summary>
        /// <param name="entityAttributeModel"></param>
        /// <param name="totalAttributeUpgrades"></param>
        /// <param name="latestUpgrades"></param>
        public void Reset(EntityAttributeModel entityAttributeModel, List<AttributeUpgradeModel> totalAttributeUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            // Only the model's BasicValue is used; with a null or empty upgrade list the basic
            // value becomes the value directly.
            ResetInner(entityAttributeModel.BasicValue, totalAttributeUpgrades);
        }

        /// <summary>
        /// Reset attribute by default value if attribute present then call ApplyUpgrade if there are any attributeUpgradeModels
        /// </summary>
        /// <param name="attributeUpgradeModels"></param>
        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            // Throws NotSupportedException when the model had no default value.
            ResetInner(GetInitialValue(_attributeDefaultValue, _attributeCode), attributeUpgradeModels);
        }

        /// <summary>
        /// Reset current value to value
        /// </summary>
        public void ResetCurrentValueToValue()
        {
            // Refills the current value to the full value through the setter, with no bounds
            // check.
            CurrentValue = Value;
        }

        /// <summary>
        /// Returns value is default
        /// </summary>
        /// <returns></returns>
        public bool IsValueDefault()
        {
            // Without a model default there is nothing to compare to, so the result is false.
            if (_attributeDefaultValue == null)
            {
                return false;
            }

            // With a current value, both Value and CurrentValue must equal the default; otherwise
            // Value alone decides.
            return _hasCurrentValue ? (_value == _attributeDefaultValue && CurrentValue == _attributeDefaultValue) : _value == _attributeDefaultValue;
        }

        private void ResetInner(float newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;
            // With upgrades, ApplyUpgrade runs with no new upgrade, so current value increments
            // stay enabled; without them, the new basic value becomes the value as is.
            if (attributeUpgradeModels != null && attributeUpgradeModels.Count > 0)
            {
                ApplyUpgrade(attributeUpgradeModels, null);
                return;
            }

            SetValue(newBasicValue);
        }

        /// <summary>
        /// Set a new attribute value
        /// </summary>
        /// <param name="newValue"></param>
        public void SetValue(float newValue)
        {
            SetValue(newValue, false);
        }

        private void SetValue(float newValue, bool disableCurrentValueIncrement)
        {
            // Clamping comes first, so both Value and the current value logic below see the
            // bounded number.
            if (newValue < _minValue)
            {
                newValue = (float)_minValue;
            }
            if (newValue > _maxValue)
            {
                newValue = (float)_maxValue;
            }

            // previousValue is read before the setter runs, so the delta below is the real change.
            var previousValue = Value;
            if (previousValue > newValue || previousValue < newValue)
            {
                Value = newValue;
            }

            if (_hasCurrentValue)
            {
                // A rising value lifts the current value by the same amount unless the triggering
                // upgrade disables it. A falling value only trims the current value when it now
                // sits above the value. Example: Value 100, current 60: new value 120 gives
                // current 80, new value 50 gives current 50, and new value 70 leaves 60.
                if (newValue > previousValue && !disableCurrentValueIncrement)
                {
                    var currentValue = CurrentValue + newValue - previousValue;
                    SetCurrentValue(currentValue);
                }
                else if (CurrentValue > newValue)
                {
                    SetCurrentValue(newValue);
                }
            }
        }

        /// <summary>
        /// Turns a nullable start value into a float, throwing NotSupportedException when the data
        /// leaves it null.
        /// </summary>
        private static float GetInitialValue(float? defaultValue, AttributeEnum attributeCode)
        {
            if (defaultValue == null)
            {
                throw new NotSupportedException($"To init attribute {attributeCode} by model the DefaultValue file is required!");
            }

            var initialValue = (float)defaultValue;
            return initialValue;
        }
    }
}
