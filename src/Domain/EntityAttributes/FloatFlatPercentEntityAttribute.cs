/*
 * Models a float attribute with a basic value, an upgraded Value, and an optional CurrentValue
 * kept at or below Value. Value comes from BasicValue: flat bonuses are summed first, then
 * positive percents are applied as one summed factor and negative percents as separate
 * multipliers. SetValue clamps to the optional model bounds and notifies the entity when Value
 * changes. When the model has a current value, SetValue moves it along: up by the same amount on
 * growth, down to the new Value on shrink. Resets replace BasicValue and recompute from the given
 * upgrade list.
 */
using Orx.Core.Domain.Interfaces;
using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain.EntityAttributes
{
    /// <summary>
    /// InitializationBehaviour:
    /// Entity is not null;
    /// EntityAttributeModel is value of a BasicValue;
    /// UpgradeCalculation: Flat + Percent
    /// </summary>
    public class FloatFlatPercentEntityAttribute : IEntityAttribute<float>
    {
        private readonly IEntityToAttribute<float> _entity;
        private readonly AttributeEnum _attributeCode;
        /// <summary>
        /// Null when the model has no default. In that case ResetToDefault throws and
        /// IsValueDefault returns false.
        /// </summary>
        private readonly float? _attributeDefaultValue;
        private readonly bool _hasCurrentValue;
        /// <summary>
        /// Null bounds turn clamping off: a lifted comparison with null is false, so newValue &lt;
        /// _minValue never fires.
        /// </summary>
        private readonly float? _minValue;
        private readonly float? _maxValue;

        private float _basicValue;
        private float _value;
        private float _currentValue;

        public float BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        public float Value
        {
            get => _value;
            private set
            {
                // Written as > or < so that equal values raise no event. NaN compares false both
                // ways, so it never raises one either.
                if (_value > value || _value < value)
                {
                    var oldValue = _value;
                    _value = value;
                    _entity.AttributeValueChanged(_attributeCode, _value, oldValue);
                }
            }
        }

        public float CurrentValue
        {
            get => _currentValue;
            // Unlike Value, changing CurrentValue here raises no entity event.
            private set
            {
                if (_currentValue > value || _currentValue < value)
                {
                    _currentValue = value;
                }
            }
        }

        // INITIAL CONSTRUCTORS //

        public FloatFlatPercentEntityAttribute(
            IEntityToAttribute<float> entity, 
            EntityAttributeModel entityAttributeModel, 
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades) : this(
                entity, 
                attributeModel,
                GetInitialValue(entityAttributeModel.BasicValue, attributeModel.Code),
                initialUpgrades) { }

        public FloatFlatPercentEntityAttribute(
            IEntityToAttribute<float> entity, 
            AttributeModel attributeModel, 
            List<AttributeUpgradeModel> initialUpgrades) : this(
                entity,
                attributeModel,
                GetInitialValue(attributeModel.DefaultValue, attributeModel.Code),
                initialUpgrades) { }

        /// <summary>
        /// Value and CurrentValue both start at the upgraded value. The fields are set directly, so
        /// no change event fires during construction.
        /// </summary>
        private FloatFlatPercentEntityAttribute(
            IEntityToAttribute<float> entity, 
            AttributeModel attributeModel,
            float defaultValue,
            List<AttributeUpgradeModel> initialUpgrades)
        {
            _entity = entity;

            _attributeCode = attributeModel.Code;
            _attributeDefaultValue = attributeModel.DefaultValue;
            _hasCurrentValue = attributeModel.HasCurrentValue;
            _minValue = attributeModel.MinValue;
            _maxValue = attributeModel.MaxValue;

            _basicValue = defaultValue;

            var newValue = CalculateValue(initialUpgrades, attributeModel.Code, defaultValue);
            _value = newValue;
            _currentValue = newValue;
        }

        /// <summary>
        /// Throws unless the model enables a current value. A request above Value is cut to Value;
        /// otherwise min and max are applied. For example, with Value 100 and max 80, a request of
        /// 90 becomes 80, while 120 becomes 100.
        /// </summary>
        public void SetCurrentValue(float newCurrentValue)
        {
            if (!_hasCurrentValue)
            {
                throw new NotSupportedException(
                    $"To set value for attribute {_attributeCode} with HasCurrentValue=true newCurrentValue is required!");
            }

            // Ensure current value can't be greater than value;
            // Does not use SetValue because we can't combine .SetValue and .SetCurrentValue without performance loss;
            // And because there is no reason to apply both min and max at once.
            if (newCurrentValue > Value)
            {
                newCurrentValue = Value;
            }
            else
            {
                if (newCurrentValue < _minValue)
                {
                    newCurrentValue = _minValue.Value;
                }
                else if (newCurrentValue > _maxValue)
                {
                    newCurrentValue = _maxValue.Value;
                }
            }

            // Set current value next:
            if (CurrentValue > newCurrentValue || CurrentValue < newCurrentValue)
            {
                CurrentValue = newCurrentValue;
            }
        }

        /// <summary>
        /// These three members only compute a sum; none of them changes state.
        /// </summary>
        public float AddToAttributeBasicValue(float value)
        {
            return BasicValue + value;
        }

        public float AddToAttributeValue(float value)
        {
            return _value + value;
        }

        public float AddToAttributeCurrentValue(float value)
        {
            return CurrentValue + value;
        }

        /// <summary>
        /// Recomputes from BasicValue and the full upgrade list rather than adding to Value, so the
        /// list must include every upgrade, not just the new one. DisableCurrentValueIncrement on
        /// the new upgrade keeps CurrentValue from rising with Value.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> totalAttributeUpgrades, AttributeUpgradeModel newUpgrade)
        {
            var disableIncrementOfCurrentValue = newUpgrade != null && newUpgrade.DisableCurrentValueIncrement;

            var newValue = CalculateValue(totalAttributeUpgrades, _attributeCode, BasicValue);
            SetValue(newValue, disableIncrementOfCurrentValue);
        }

        /// <summary>
        /// Example: basic 100 with upgrades of +20 flat, +10%, +15% and -50% gives (100+20) * 1.25
        /// * 0.5 = 75, if -50 lies within Constants.MinNegativePercent. Positive percents add to
        /// each other, negative ones compound, and upgrades for other attribute codes are skipped.
        /// </summary>
        private static float CalculateValue(
            List<AttributeUpgradeModel> allUpgrades, AttributeEnum attributeCode, float basicValue)
        {
            if (allUpgrades == null)
            {
                return basicValue;
            }

            var newFlatValue = basicValue;
            var percentSum = 0f;
            var multiplier = 1f;

            foreach (var upgrade in allUpgrades)
            {
                if (upgrade.AttributeCode != attributeCode)
                {
                    continue;
                }

                if (upgrade.AddFlat.HasValue)
                {
                    newFlatValue += upgrade.AddFlat.Value;
                }

                if (upgrade.AddPercent.HasValue)
                {
                    var currentPercent = upgrade.AddPercent.Value;
                    if (currentPercent >= 0)
                    {
                        percentSum += currentPercent;
                    }
                    else
                    {
                        // Raises a negative percent to at least Constants.MinNegativePercent
                        // before it becomes a factor.
                        currentPercent = Math.Max(currentPercent, Constants.MinNegativePercent);

                        multiplier *= (100 + currentPercent) / 100;
                    }
                }
            }

            return newFlatValue * ((100f + percentSum) / 100f) * multiplier;
        }

        public void Reset(
            EntityAttributeModel entityAttributeModel, 
            List<AttributeUpgradeModel> totalAttributeUpgrades, 
            IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            ResetInner(entityAttributeModel.BasicValue, totalAttributeUpgrades);
        }

        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            ResetInner(GetInitialValue(_attributeDefaultValue, _attributeCode), attributeUpgradeModels);
        }

        public void ResetCurrentValueToValue()
        {
            // Assigns through the setter directly, so the min and max clamp in SetCurrentValue is
            // not applied.
            CurrentValue = _value;
        }

        /// <summary>
        /// Uses exact float equality against the model default. When a current value exists, both
        /// it and Value must match.
        /// </summary>
        public bool IsValueDefault()
        {
            if (!_attributeDefaultValue.HasValue)
            {
                return false;
            }

            if (!_hasCurrentValue)
            {
                return _value == _attributeDefaultValue;
            }

            return _value == _attributeDefaultValue
                   && CurrentValue == _attributeDefaultValue;
        }

        /// <summary>
        /// A non-empty list goes through ApplyUpgrade with no new upgrade, so CurrentValue may rise
        /// with Value. Otherwise Value returns to the new base.
        /// </summary>
        private void ResetInner(float newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            _basicValue = newBasicValue;

            if (attributeUpgradeModels != null && attributeUpgradeModels.Count > 0)
            {
                ApplyUpgrade(attributeUpgradeModels, null);
            }
            else
            {
                SetValue(newBasicValue);
            }
        }

        public void SetValue(float newValue)
        {
            SetValue(newValue, disableCurrentValueIncrement: false);
        }

        /// <summary>
        /// Clamps first, then adjusts CurrentValue relative to the value before the change.
        /// Example: with Value 100 and CurrentValue 60, a new value of 120 moves CurrentValue to
        /// 80. A drop to 50 cuts it to 50, and a drop to 70 leaves it at 60.
        /// </summary>
        private void SetValue(float newValue, bool disableCurrentValueIncrement)
        {
            if (newValue < _minValue)
            {
                newValue = _minValue.Value;
            }

            if (newValue > _maxValue)
            {
                newValue = _maxValue.Value;
            }

            var oldValue = _value;

            if (oldValue > newValue || oldValue < newValue)
            {
                _value = newValue;
                _entity.AttributeValueChanged(_attributeCode, newValue, oldValue);
            }

            if (_hasCurrentValue)
            {
                // Growth adds the same delta to CurrentValue through SetCurrentValue, which caps
                // the result at the new Value.
                if (newValue > oldValue && !disableCurrentValueIncrement)
                {
                    var newCurrentValue = CurrentValue + newValue - oldValue; // SetCurrentValue is called;
                    SetCurrentValue(newCurrentValue);
                }
                else if (CurrentValue > newValue)
                {
                    SetCurrentValue(newValue);
                }
            }
        }

        /// <summary>
        /// Turns a missing model value into a NotSupportedException naming the attribute code.
        /// </summary>
        private static float GetInitialValue(float? defaultValue, AttributeEnum attributeCode)
        {
            if (!defaultValue.HasValue)
            {
                throw new NotSupportedException(
                    $"To init attribute {attributeCode} by model the DefaultValue file is required!");
            }

            return defaultValue.Value;
        }
    }
}
