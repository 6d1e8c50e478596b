/*
 * Holds one boolean attribute of an entity, worked out from a basic bool plus the flat and
 * persistent-value upgrades for its code, and tells the entity whenever that value changes. Every
 * constructor ends in the private one, which stores the code and default and computes the starting
 * value without any notification. ApplyUpgrade and both reset paths recompute from the full
 * upgrade list and pass the result to SetValue, which notifies only on a real change. The
 * current-value, default-check and add operations all throw NotSupportedException.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.EntityAttributes
{
    /// <summary>
    /// InitializationBehaviour:
    /// Entity is not null;
    /// EntityAttributeModel is value of a BasicValue;
    /// UpgradeCalculation: Flat > 0 to return true, Flat <= 0 to return false; Overrides value with real value if provided
    /// </summary>
    public class BoolEntityAttribute : IEntityAttribute<bool>
    {
        /// <summary>
        /// Must not be null: SetValue calls it on every real change, and nothing here checks it.
        /// </summary>
        private readonly IEntityToAttribute<bool> _entity;
        private readonly AttributeEnum _attributeCode;
        /// <summary>
        /// Kept so that ResetToDefault can restart from the model default after construction.
        /// </summary>
        private readonly bool _attributeDefaultValue;

        /// <summary>
        /// CalculateValue starts from this, so ResetInner replaces it before recomputing.
        /// </summary>
        private bool _basicValue;
        private bool _value;

        public bool BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        public bool Value
        {
            get => _value;
            private set => _value = value;
        }

        /// <summary>
        /// Reading it throws, because bool attributes keep no current value.
        /// </summary>
        public bool CurrentValue => throw new NotSupportedException();

        // INITIAL CONSTRUCTORS //

        public BoolEntityAttribute(
            IEntityToAttribute<bool> entity,
            EntityAttributeModel entityAttributeModel,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades) : this(
                entity,
                attributeModel,
                entityAttributeModel.BasicValue > 0,
                initialUpgrades) { }

        /// <summary>
        /// Used when there is no entity model, so the start comes from the attribute model's
        /// default.
        /// </summary>
        public BoolEntityAttribute(
            IEntityToAttribute<bool> entity,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades) : this(
                entity,
                attributeModel,
                attributeModel.DefaultBoolValue, //so far provided only this way
                initialUpgrades) { }

        /// <summary>
        /// A current value is rejected outright, since bool attributes have only a value.
        /// </summary>
        private BoolEntityAttribute(
                IEntityToAttribute<bool> entity,
                AttributeModel attributeModel,
                bool initialValue,
                List<AttributeUpgradeModel> initialUpgrades)
        {
            if (attributeModel.HasCurrentValue)
            {
                throw new NotSupportedException(
                    $"Bool attribute {attributeModel.Code}: HasCurrentValue = true is not supported!");
            }

            _entity = entity;

            _attributeCode = attributeModel.Code;
            _attributeDefaultValue = attributeModel.DefaultBoolValue;

            _basicValue = initialValue;
            // Assigned straight to the field, so the entity gets no change event during
            // construction.
            _value = CalculateValue(initialUpgrades, attributeModel.Code, initialValue);
        }

        /// <summary>
        /// newUpgrade is not read; the whole list is recalculated each time, so list order decides
        /// which SetPersistentValue wins.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> totalAttributeUpgrades, AttributeUpgradeModel newUpgrade)
        {
            var newValue = CalculateValue(totalAttributeUpgrades, _attributeCode, BasicValue);
            SetValue(newValue);
        }

        private static bool CalculateValue(
            List<AttributeUpgradeModel> allUpgrades,
            AttributeEnum attributeCode,
            bool basicValue)
        {
            // A null list leaves the basic value unchanged, and an empty list gives the same
            // result because 1 > 0 and 0 > 0 keep true and false.
            if (allUpgrades == null)
            {
                return basicValue;
            }

            // Treats true as 1 and false as 0 so that flat upgrades can push the total above or
            // below zero. Example: false + 1 - 1 stays false.
            float currentValue = basicValue ? 1 : 0;

            foreach (var upgrade in allUpgrades)
            {
                if (upgrade.AttributeCode != attributeCode)
                {
                    continue;
                }
                // The first upgrade with SetPersistentValue for this attribute wins immediately,
                // ignoring any flat amounts before or after it.
                if (upgrade.SetPersistentValue.HasValue)
                {
                    return upgrade.SetPersistentValue.Value;
                }
                if (upgrade.AddFlat.HasValue)
                {
                    currentValue += upgrade.AddFlat.Value;
                }
            }

            // The comparison is strict, so a total of exactly zero is false. Example: true with
            // AddFlat -1 gives 0, which is false.
            return currentValue > 0;
        }

        public void Reset(
            EntityAttributeModel entityAttributeModel, 
            List<AttributeUpgradeModel> totalAttributeUpgrades, 
            IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            // A basic value above zero means true; latestUpgrades is not used by this type.
            ResetInner(entityAttributeModel.BasicValue > 0, totalAttributeUpgrades);
        }

        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            ResetInner(_attributeDefaultValue, attributeUpgradeModels);
        }

        public void ResetCurrentValueToValue()
        {
            throw new NotSupportedException();
        }

        public bool IsValueDefault()
        {
            throw new NotSupportedException();
        }

        public void SetCurrentValue(bool newCurrentValue)
        {
            throw new NotSupportedException();
        }

        public bool AddToAttributeBasicValue(bool value)
        {
            throw new NotSupportedException();
        }

        public bool AddToAttributeValue(bool value)
        {
            throw new NotSupportedException();
        }

        public bool AddToAttributeCurrentValue(bool value)
        {
            throw new NotSupportedException();
        }

        private void ResetInner(bool newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;

            // With no upgrades, recalculation is skipped and the value becomes the new basic
            // value.
            if (attributeUpgradeModels != null && attributeUpgradeModels.Count > 0)
            {
                // Passing null is harmless because ApplyUpgrade never reads the new upgrade.
                ApplyUpgrade(attributeUpgradeModels, null);
            }
            else
            {
                // Going through SetValue sends the change notification when the value differs.
                SetValue(newBasicValue);
            }
        }

        public void SetValue(bool newValue)
        {
            var oldValue = _value;

            // Setting the same value again is a no-op and sends nothing.
            if (oldValue != newValue)
            {
                _value = newValue;
                // The field is updated before the call, so the entity already sees the new value
                // while handling the event.
                _entity.AttributeValueChanged(_attributeCode, newValue, oldValue);
            }
        }
    }
}
