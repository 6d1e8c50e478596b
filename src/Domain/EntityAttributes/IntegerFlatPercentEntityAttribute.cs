/*
 * Holds an integer game attribute in three layers. A basic value comes from data. A value is built
 * from basic plus matching flat and percent upgrades. When the model allows it, a current value
 * normally stays at or below the value. The model's default, min and max arrive as floats and are
 * converted to int once; sums and products go through MathHelper's overflow-avoiding helpers. Both
 * value and current value changes are reported to the owning entity with old and new numbers, and
 * upgrades and resets always recompute from the basic value before moving the current value along.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    public class IntegerFlatPercentEntityAttribute : IEntityAttribute<int>
    {
        private readonly IEntityToAttribute<int> _entityToAttribute;
        private readonly AttributeEnum _attributeCode;
        /// <summary>
        /// Default and bounds are float in the model and are converted here once; a null bound
        /// means that side is never clamped, because lifted comparisons against null are false.
        /// </summary>
        private readonly int? _attributeDefaultValue;
        private readonly bool _hasCurrentValue;
        private readonly int? _minValue;
        private readonly int? _maxValue;

        private int _basicValue;
        public int BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        private int _value;
        public int Value
        {
            get => _value;
            private set
            {
                // Only a real change reaches the entity, with the old value passed along.
                if (_value > value || _value < value)
                {
                    var previousValue = _value;
                    _value = value;
                    _entityToAttribute.AttributeValueChanged(_attributeCode, _value, previousValue);
                }
            }
        }

        private int _currentValue;
        public int CurrentValue
        {
            get => _currentValue;
            private set
            {
                // The current value reports its own changes to the entity through a separate
                // callback, also with the old value.
                if (_currentValue != value)
                {
                    var previousValue = _currentValue;
                    _currentValue = value;
                    _entityToAttribute.AttributeCurrentValueChanged(_attributeCode, _currentValue, previousValue);
                }
            }
        }

        /// <summary>
        /// Attribute has current value
        /// </summary>
        /// <param name="entityToAttribute">Our unit or attack</param>
        /// <param name="entityAttributeModel">Attack attribute model</param>
        /// <param name="attributeModel">Attribute model</param>
        /// <param name="initialUpgrades">Initial item upgrade if exists</param>
        public IntegerFlatPercentEntityAttribute(IEntityToAttribute<int> entityToAttribute, EntityAttributeModel entityAttributeModel, AttributeModel attributeModel, List<AttributeUpgradeModel> initialUpgrades) : this(entityToAttribute, attributeModel, GetInitialValue(entityAttributeModel.BasicValue, attributeModel.Code), initialUpgrades)
        {
        }

        /// <summary>
        /// Attribute without Basic value
        /// </summary>
        /// <param name="entityToAttribute">Our unit or attack</param>
        /// <param name="attributeModel">Attribute model</param>
        /// <param name="initialUpgrades">Initial item upgrade if exists</param>
        public IntegerFlatPercentEntityAttribute(IEntityToAttribute<int> entityToAttribute, AttributeModel attributeModel, List<AttributeUpgradeModel> initialUpgrades) : this(entityToAttribute, attributeModel, GetInitialValue(attributeModel.DefaultValue, attributeModel.Code), initialUpgrades)
        {
        }

        /// <summary>
        /// Both public constructors arrive here after GetInitialValue has converted and checked the
        /// start value.
        /// </summary>
        private IntegerFlatPercentEntityAttribute(IEntityToAttribute<int> entityToAttribute, AttributeModel attributeModel, int defaultValue, List<AttributeUpgradeModel> initialUpgrades)
        {
            _entityToAttribute = entityToAttribute;
            _attributeCode = attributeModel.Code;
            _attributeDefaultValue = attributeModel.DefaultValue == null ? (int?)null : MathHelper.ConvertFloatToIntWithoutOverflow((float)attributeModel.DefaultValue);
            _hasCurrentValue = attributeModel.HasCurrentValue;
            _minValue = attributeModel.MinValue == null ? (int?)null : MathHelper.ConvertFloatToIntWithoutOverflow((float)attributeModel.MinValue);
            _maxValue = attributeModel.MaxValue == null ? (int?)null : MathHelper.ConvertFloatToIntWithoutOverflow((float)attributeModel.MaxValue);

            _basicValue = defaultValue;
            // Fields are written directly, so the entity is not notified of the starting numbers.
            var valueWithUpgrades = CalculateValue(initialUpgrades, attributeModel.Code, defaultValue);
            _value = valueWithUpgrades;
            // _value must be set before this line because EnsureCurrentValueIsValid caps against
            // Value. A model DefaultCurrentValue lets the current value start below full;
            // otherwise it starts equal to the value.
            _currentValue = attributeModel.DefaultCurrentValue == null ? valueWithUpgrades : EnsureCurrentValueIsValid((int)attributeModel.DefaultCurrentValue);
        }

        /// <summary>
        /// Set current value
        /// </summary>
        /// <param name="newCurrentValue"></param>
        public void SetCurrentValue(int newCurrentValue)
        {
            // Attributes whose model lacks HasCurrentValue reject any current value.
            if (!_hasCurrentValue)
            {
                throw new NotSupportedException($"To set value for attribute {_attributeCode} with HasCurrentValue=true newCurrentValue is required!");
            }

            newCurrentValue = EnsureCurrentValueIsValid(newCurrentValue);

            CurrentValue = newCurrentValue;
        }

        private int EnsureCurrentValueIsValid(int newCurrentValue)
        {
            // For every attribute but Damage, a request above Value is capped at Value and the
            // bounds are skipped. Damage may exceed Value and is only held inside min and max.
            // Example: Value 40, max 100: a request of 70 gives 40 normally, 70 for Damage, and a
            // Damage request of 150 gives 100.
            if (newCurrentValue > Value && _attributeCode != AttributeEnum.Damage)
            {
                newCurrentValue = Value;
            }
            else
            {
                if (newCurrentValue < _minValue)
                {
                    newCurrentValue = (int)_minValue;
                }
                else if (newCurrentValue > _maxValue)
                {
                    newCurrentValue = (int)_maxValue;
                }
            }

            return newCurrentValue;
        }

        /// <summary>
        /// Add to default attribute value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public int AddToAttributeBasicValue(int value)
        {
            // Returns the overflow-guarded sum without storing it; the caller has to apply the
            // result.
            var newBasicValue = MathHelper.SumIntWithoutOverflow(BasicValue, value);
            return newBasicValue;
        }

        /// <summary>
        /// Add to recalculated attribute value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public int AddToAttributeValue(int value)
        {
            var newValue = MathHelper.SumIntWithoutOverflow(Value, value);
            return newValue;
        }

        /// <summary>
        /// Add to recalculated attribute current value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>New value</returns>
        public int AddToAttributeCurrentValue(int value)
        {
            var newValue = MathHelper.SumIntWithoutOverflow(CurrentValue, value);
            return newValue;
        }

        /// <summary>
        /// Apply all upgrades to attribute
        /// </summary>
        /// <param name="totalAttributeUpgrades">All item upgrades</param>
        /// <param name="newUpgrade">New upgrade for the attribute</param>
        public void ApplyUpgrade(List<AttributeUpgradeModel> totalAttributeUpgrades, AttributeUpgradeModel newUpgrade)
        {
            // The new upgrade only decides whether the current value may rise; the value itself is
            // rebuilt from BasicValue over the whole list.
            var disableCurrentValueIncrement = newUpgrade != null && newUpgrade.DisableCurrentValueIncrement;
            var newValue = CalculateValue(totalAttributeUpgrades, _attributeCode, BasicValue);
            SetValue(newValue, disableCurrentValueIncrement);
        }

        private static int CalculateValue(List<AttributeUpgradeModel> allUpgrades, AttributeEnum attributeCode, int basicValue)
        {
            // A null list returns the basic value unchanged, skipping the percent step.
            if (allUpgrades == null)
            {
                return basicValue;
            }

            var newValue = basicValue;

            // Positive percents add up into one bonus, while each negative percent multiplies a
            // separate factor, so cuts compound instead of cancelling bonuses.
            var addPercent = 0f;
            var increasePercent = 1f;
            var allCount = allUpgrades.Count;
            for (var i = 0; i < allCount; i++)
            {
                var upgrade = allUpgrades[i];
                if (upgrade.AttributeCode == attributeCode)
                {
                    // Flat parts are added first, so the percents scale the flat bonuses too.
                    if (upgrade.AddFlat != null)
                    {
                        var addFlatCalc = MathHelper.ConvertFloatToIntWithoutOverflow((float)upgrade.AddFlat);
                        newValue = MathHelper.SumIntWithoutOverflow(newValue, addFlatCalc);
                    }

                    if (upgrade.AddPercent != null)
                    {
                        var addPercentValue = (float)upgrade.AddPercent;
                        if (addPercentValue >= 0)
                        {
                            addPercent += addPercentValue;
                        }
                        else
                        {
                            // A cut is floored at -99 percent, so a single upgrade leaves at least
                            // a factor of 0.01. Example: -150 becomes -99 and multiplies the
                            // factor by 0.01.
                            if (addPercentValue < -99f)
                            {
                                addPercentValue = -99f;
                            }
                            increasePercent *= (100f + addPercentValue) / 100f;
                        }
                    }
                }
            }

            // Example: basic 100, flat +20, and percents +10, +15 and -50 give 120 * 1.25 * 0.5 =
            // 75 before the helper's conversion.
            var newValueCalc = MathHelper.MultIntWithoutOverflow(newValue, (100f + addPercent) / 100f * increasePercent);
            return newValueCalc;
        }

        /// <summary>
        /// Reset attribute with new model if item level changed
        /// </summary>
        /// <param name="entityAttributeModel"></param>
        /// <param name="totalAttributeUpgrades"></param>
        /// <param name="latestUpgrades"></param>
        public void Reset(EntityAttributeModel entityAttributeModel, List<AttributeUpgradeModel> totalAttributeUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            // The model's float basic value is converted to int with the overflow-avoiding helper
            // before the reset.
            var newBasicValue = MathHelper.ConvertFloatToIntWithoutOverflow(entityAttributeModel.BasicValue);
            ResetInner(newBasicValue, totalAttributeUpgrades);
        }

        /// <summary>
        /// Reset attribute by default value if attribute present then call ApplyUpgrade if there are any attributeUpgradeModels
        /// </summary>
        /// <param name="attributeUpgradeModels"></param>
        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            // The stored int default is widened back to float for GetInitialValue, which throws
            // when the model had no default.
            ResetInner(GetInitialValue((float?)_attributeDefaultValue, _attributeCode), attributeUpgradeModels);
        }

        /// <summary>
        /// Reset current value to value
        /// </summary>
        public void ResetCurrentValueToValue()
        {
            // Refills the current value to the full value through the setter, which notifies the
            // entity on change; no bounds check runs here.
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

            // With a current value, both Value and CurrentValue must match the default; otherwise
            // Value alone decides.
            return _hasCurrentValue ? (_value == _attributeDefaultValue && CurrentValue == _attributeDefaultValue) : _value == _attributeDefaultValue;
        }

        private void ResetInner(int newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;
            // With upgrades, ApplyUpgrade runs with no new upgrade, so a rising value still lifts
            // the current value; without them, the basic value becomes the value directly.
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
        public void SetValue(int newValue)
        {
            SetValue(newValue, false);
        }

        private void SetValue(int newValue, bool disableCurrentValueIncrement)
        {
            // Clamping comes first, so both the stored value and the current value step see the
            // bounded number.
            if (newValue < _minValue)
            {
                newValue = (int)_minValue;
            }
            if (newValue > _maxValue)
            {
                newValue = (int)_maxValue;
            }

            // previousValue is captured before the setter, and Value is updated before the current
            // value step, so SetCurrentValue caps against the new value.
            var previousValue = Value;
            if (previousValue > newValue || previousValue < newValue)
            {
                Value = newValue;
            }

            if (_hasCurrentValue)
            {
                // Growth lifts the current value by the same amount unless the new upgrade
                // disables it. A drop only trims the current value when it sits above the new
                // value. Example: Value 100, current 60: new 120 gives current 80, new 50 gives
                // current 50, and new 70 leaves 60.
                if (newValue > previousValue && !disableCurrentValueIncrement)
                {
                    var addToCurrentValue = newValue - previousValue;
                    // The sum goes through the overflow-avoiding helper and is then passed to
                    // SetCurrentValue, which caps it again.
                    var currentValue = MathHelper.SumIntWithoutOverflow(CurrentValue, addToCurrentValue);
                    SetCurrentValue(currentValue);
                }
                else if (CurrentValue > newValue)
                {
                    SetCurrentValue(newValue);
                }
            }
        }

        /// <summary>
        /// Converts the nullable float start value to int, throwing NotSupportedException when it
        /// is null.
        /// </summary>
        private static int GetInitialValue(float? defaultValue, AttributeEnum attributeCode)
        {
            if (defaultValue == null)
            {
                throw new NotSupportedException($"To init attribute {attributeCode} by model the DefaultValue file is required!");
            }

            var initialValue = MathHelper.ConvertFloatToIntWithoutOverflow((float)defaultValue);
            return initialValue;
        }
    }
}
