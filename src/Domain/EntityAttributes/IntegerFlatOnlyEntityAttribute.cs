/*
 * Integer counterpart of the flat-plus-percent attribute that applies flat upgrades only, doing
 * its float conversions and sums through MathHelper. Value starts at the basic value plus all
 * matching AddFlat amounts. CurrentValue starts at the model's DefaultCurrentValue, run through
 * the same checks as later writes, or else at Value. Both Value and CurrentValue raise entity
 * events when they change. SetValue clamps to the optional bounds and moves CurrentValue with
 * Value; Damage is the only code whose current value may exceed Value.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    /// <summary>
    /// InitializationBehaviour:
    /// Entity is not null;
    /// EntityAttributeModel is value of a BasicValue;
    /// UpgradeCalculation: Flat
    /// </summary>
    public class IntegerFlatOnlyEntityAttribute : IEntityAttribute<int>
    {
        private readonly IEntityToAttribute<int> _entityToAttribute;
        private readonly AttributeEnum _attributeCode;
        /// <summary>
        /// Converted once from the model's float default. Null keeps ResetToDefault throwing and
        /// makes IsValueDefault return false.
        /// </summary>
        private readonly int? _attributeDefaultValue;
        private readonly bool _hasCurrentValue;
        /// <summary>
        /// Null bounds turn clamping off, since comparing an int with a null int? yields false.
        /// </summary>
        private readonly int? _minValue;
        private readonly int? _maxValue;

        private int _basicValue;
        private int _value;
        private int _currentValue;

        public int BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        public int Value
        {
            get => _value;
            private set
            {
                if (_value > value || _value < value)
                {
                    var oldValue = _value;
                    _value = value;
                    _entityToAttribute.AttributeValueChanged(_attributeCode, _value, oldValue);
                }
            }
        }

        public int CurrentValue
        {
            get => _currentValue;
            private set
            {
                // Raises AttributeCurrentValueChanged, so every path that changes CurrentValue
                // after construction notifies the entity.
                if (_currentValue != value)
                {
                    var oldValue = _currentValue;
                    _currentValue = value;
                    _entityToAttribute.AttributeCurrentValueChanged(_attributeCode, _currentValue, oldValue);
                }
            }
        }

        // INITIAL CONSTRUCTORS //

        public IntegerFlatOnlyEntityAttribute(
            IEntityToAttribute<int> entityToAttribute,
            EntityAttributeModel entityAttributeModel,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades) : this(
                entityToAttribute,
                attributeModel,
                GetInitialValue(entityAttributeModel.BasicValue, attributeModel.Code),
                initialUpgrades) { }

        public IntegerFlatOnlyEntityAttribute(
            IEntityToAttribute<int> entityToAttribute,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades) : this(
                entityToAttribute,
                attributeModel,
                GetInitialValue(attributeModel.DefaultValue, attributeModel.Code),
                initialUpgrades) { }

        private IntegerFlatOnlyEntityAttribute(
                IEntityToAttribute<int> entityToAttribute,
                AttributeModel attributeModel,
                int defaultValue,
                List<AttributeUpgradeModel> initialUpgrades)
        {
            _entityToAttribute = entityToAttribute;

            _attributeCode = attributeModel.Code;
            _hasCurrentValue = attributeModel.HasCurrentValue;
            _attributeDefaultValue = attributeModel.DefaultValue.HasValue
                ? (int?)MathHelper.ConvertFloatToIntWithoutOverflow(attributeModel.DefaultValue.Value)
                : null;
            _minValue = attributeModel.MinValue.HasValue
                ? (int?)MathHelper.ConvertFloatToIntWithoutOverflow(attributeModel.MinValue.Value)
                : null;
            _maxValue = attributeModel.MaxValue.HasValue
                ? (int?)MathHelper.ConvertFloatToIntWithoutOverflow(attributeModel.MaxValue.Value)
                : null;

            _basicValue = defaultValue;

            var newValue = CalculateValue(initialUpgrades, attributeModel.Code, defaultValue);
            // _value must be set before the next step, because EnsureCurrentValueIsValid caps
            // against Value.
            _value = newValue;
            // DefaultCurrentValue goes through a plain int cast, which truncates toward zero (7.9
            // becomes 7), unlike the MathHelper conversion used for the other fields.
            _currentValue = attributeModel.DefaultCurrentValue.HasValue
                ? EnsureCurrentValueIsValid((int)attributeModel.DefaultCurrentValue.Value)
                : newValue;
        }

        /// <summary>
        /// Throws unless the model enables a current value. The setter raises the change event only
        /// when the checked result differs.
        /// </summary>
        public void SetCurrentValue(int newCurrentValue)
        {
            if (!_hasCurrentValue)
            {
                throw new NotSupportedException(
                    $"To set value for attribute {_attributeCode} with HasCurrentValue=true newCurrentValue is required!");
            }

            newCurrentValue = EnsureCurrentValueIsValid(newCurrentValue);

            CurrentValue = newCurrentValue;
        }

        /// <summary>
        /// Caps at Value except for Damage, then applies min and max only when no cap was applied.
        /// Example with Value 50 and min 0: 70 becomes 50, and -5 becomes 0. For Damage, 70 stays
        /// 70 unless max is lower.
        /// </summary>
        private int EnsureCurrentValueIsValid(int newCurrentValue)
        {
            // Ensure current value can't be greater than value;
            // Does not use SetValue because we can't combine .SetValue and .SetCurrentValue without performance loss;
            // And because there is no reason to apply both min and max at once.
            if (newCurrentValue > Value && _attributeCode != AttributeEnum.Damage)
            {
                newCurrentValue = Value;
            }
            else
            {
                if (newCurrentValue < _minValue)
                {
                    newCurrentValue = _minValue.Value;
                }
                else
                {
                    if (newCurrentValue > _maxValue)
                    {
                        newCurrentValue = _maxValue.Value;
                    }
                }
            }

            return newCurrentValue;
        }

        /// <summary>
        /// These members return a sum computed by MathHelper.SumIntWithoutOverflow and never change
        /// state.
        /// </summary>
        public int AddToAttributeBasicValue(int value)
        {
            return MathHelper.SumIntWithoutOverflow(BasicValue, value);
        }

        public int AddToAttributeValue(int value)
        {
            return MathHelper.SumIntWithoutOverflow(_value, value);
        }

        public int AddToAttributeCurrentValue(int value)
        {
            return MathHelper.SumIntWithoutOverflow(CurrentValue, value);
        }

        /// <summary>
        /// Recomputes from BasicValue and the full upgrade list, so totalAttributeUpgrades must
        /// hold every upgrade. DisableCurrentValueIncrement on the new upgrade stops CurrentValue
        /// from rising with Value.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> totalAttributeUpgrades, AttributeUpgradeModel newUpgrade)
        {
            var disableIncrementOfCurrentValue = newUpgrade != null && newUpgrade.DisableCurrentValueIncrement;

            var newValue = CalculateValue(totalAttributeUpgrades, _attributeCode, BasicValue);
            SetValue(newValue, disableIncrementOfCurrentValue);
        }

        /// <summary>
        /// Example: basic 10 with matching AddFlat values of 3 and -1 gives 12. AddPercent values
        /// are ignored, upgrades for other codes are skipped, and a null list returns the basic
        /// value unchanged.
        /// </summary>
        private static int CalculateValue(List<AttributeUpgradeModel> allUpgrades, AttributeEnum attributeCode, int basicValue)
        {
            if (allUpgrades == null)
            {
                return basicValue;
            }

            var newValue = basicValue;

            var allUpgradesCount = allUpgrades.Count;
            for (int i = 0; i < allUpgradesCount; i++)
            {
                var upgrade = allUpgrades[i];
                if (upgrade.AttributeCode != attributeCode)
                {
                    continue;
                }

                if (upgrade.AddFlat.HasValue)
                {
                    var valueToAdd = MathHelper.ConvertFloatToIntWithoutOverflow(upgrade.AddFlat.Value);
                    newValue = MathHelper.SumIntWithoutOverflow(newValue, valueToAdd);
                }
            }

            return newValue;
        }

        public void Reset(
            EntityAttributeModel entityAttributeModel, 
            List<AttributeUpgradeModel> totalAttributeUpgrades, 
            IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            // The model's BasicValue is a float, so it is converted before it becomes the new
            // base.
            var newBasicValue = MathHelper.ConvertFloatToIntWithoutOverflow(entityAttributeModel.BasicValue);
            ResetInner(newBasicValue, totalAttributeUpgrades);
        }

        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            ResetInner(GetInitialValue(_attributeDefaultValue, _attributeCode), attributeUpgradeModels);
        }

        public void ResetCurrentValueToValue()
        {
            // Assigns through the setter, so the change event fires, but min and max are not
            // applied.
            CurrentValue = _value;
        }

        /// <summary>
        /// Returns false when there is no default, because comparing with a null int? is false.
        /// Without a current value, only Value is compared.
        /// </summary>
        public bool IsValueDefault()
        {
            if (!_attributeDefaultValue.HasValue || !_hasCurrentValue)
            {
                return _value == _attributeDefaultValue;
            }

            return _value == _attributeDefaultValue
                   && CurrentValue == _attributeDefaultValue;
        }

        /// <summary>
        /// A non-empty list goes through ApplyUpgrade with no new upgrade, so CurrentValue can rise
        /// with Value. A null or empty list sets Value to the new base.
        /// </summary>
        private void ResetInner(int newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;

            if (attributeUpgradeModels != null && attributeUpgradeModels.Count > 0)
            {
                ApplyUpgrade(attributeUpgradeModels, null);
            }
            else
            {
                SetValue(newBasicValue);
            }
        }

        public void SetValue(int newValue)
        {
            SetValue(newValue, false);
        }

        /// <summary>
        /// Clamps, updates Value through its event-raising setter, then moves CurrentValue. With
        /// Value 100 and CurrentValue 60, a new value of 120 makes CurrentValue 80. A drop to 50
        /// cuts it to 50, while a drop to 70 leaves it at 60.
        /// </summary>
        private void SetValue(int newValue, bool disableCurrentValueIncrement)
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
                Value = newValue;
            }

            if (_hasCurrentValue)
            {
                // The increase is capped at the new Value by SetCurrentValue, except for Damage.
                if (newValue > oldValue && !disableCurrentValueIncrement)
                {
                    var newCurrentValue = MathHelper.SumIntWithoutOverflow(CurrentValue, newValue - oldValue); // SetCurrentValue is called;
                    SetCurrentValue(newCurrentValue);
                }
                else if (CurrentValue > newValue)
                {
                    SetCurrentValue(newValue);
                }
            }
        }

        /// <summary>
        /// Accepts the float model values. A missing one throws NotSupportedException naming the
        /// code; otherwise it is converted through MathHelper.
        /// </summary>
        private static int GetInitialValue(float? defaultValue, AttributeEnum attributeCode)
        {
            if (!defaultValue.HasValue)
            {
                throw new NotSupportedException(
                    $"To init attribute {attributeCode} by model the DefaultValue file is required!");
            }

            return MathHelper.ConvertFloatToIntWithoutOverflow(defaultValue.Value);
        }
    }
}
