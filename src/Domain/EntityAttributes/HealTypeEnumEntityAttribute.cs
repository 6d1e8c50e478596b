/*
 * Holds a HealType attribute as a basic value and an effective value derived from upgrades by the
 * base class. The basic value is taken from the entity attribute model or, via the other
 * constructor, from the attribute model's default, and the effective value is computed then
 * without raising a change. ApplyUpgrade, Reset and ResetToDefault recompute the effective value
 * from a full upgrade list, and the Value setter forwards real changes to the entity. The
 * current-value, set and add members throw NotSupportedException.
 */
using System.Collections.Generic;

using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    public class HealTypeEnumEntityAttribute : 
        BaseEnumEntityAttribute<HealType>, IEntityAttribute<HealType>, IEntityAttribute
    {
        private readonly IEntityToAttribute<HealType> _entity;
        private readonly AttributeModel _attributeModel;

        HealType _basicValue;
        public HealType BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        HealType _value;
        public HealType Value
        {
            get => _value;
            private set
            {
                // Equal values return before notifying, so the entity never gets a change with
                // identical old and new heal types.
                if (_value == value)
                    return;

                var oldValue = _value;
                _value = value;
                _entity.AttributeValueChanged(_attributeModel.Code, _value, oldValue);
            }
        }

        public HealType CurrentValue => throw new System.NotSupportedException();

        public HealTypeEnumEntityAttribute(
            IEntityToAttribute<HealType> entity, 
            EntityAttributeModel entityAttributeModel,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades)
            : this(entity, attributeModel, entityAttributeModel.BasicHealType, initialUpgrades)
        {
            
        }

        public HealTypeEnumEntityAttribute(
            IEntityToAttribute<HealType> entity,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades)
            : this(entity, attributeModel, attributeModel.DefaultHealType, initialUpgrades)
        {
        }

        private HealTypeEnumEntityAttribute(
            IEntityToAttribute<HealType> entity,
            AttributeModel attributeModel,
            HealType initialValue,
            List<AttributeUpgradeModel> initialUpgrades)
        {
            _entity = entity;
            _attributeModel = attributeModel;
            _basicValue = initialValue;
            // The initial effective value is written to the field, bypassing the notifying setter.
            _value = CalculateValue(initialUpgrades, attributeModel.Code, initialValue);
        }

        /// <summary>
        /// Recomputes from scratch: newUpgrade is unused, and if allUpgrades is null or has no
        /// entry for this code, Value returns to the basic value.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> allUpgrades, AttributeUpgradeModel newUpgrade)
        {
            Value = CalculateValue(allUpgrades, _attributeModel.Code, _basicValue);
        }

        public void Reset(EntityAttributeModel entityAttributeModel, List<AttributeUpgradeModel> totalAttributeUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            var entityValue = entityAttributeModel.BasicHealType;
            ResetInner(entityValue, totalAttributeUpgrades);
        }

        /// <summary>
        /// Uses the attribute model's default heal type as the new basic value, then reapplies the
        /// given upgrades.
        /// </summary>
        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            var defaultValue = _attributeModel.DefaultHealType;
            ResetInner(defaultValue, attributeUpgradeModels);
        }

        public void ResetCurrentValueToValue()
        {
            throw new System.NotSupportedException();
        }

        public bool IsValueDefault()
        {
            throw new System.NotSupportedException();
        }

        public void SetValue(HealType newValue)
        {
            throw new System.NotSupportedException();
        }

        public void SetCurrentValue(HealType newCurrentValue)
        {
            // Throws like the rest, but with a message that includes the attribute code.
            throw new System.NotSupportedException($"To set value for attribute {_attributeModel.Code} with HasCurrentValue=true newCurrentValue is required!");
        }

        public HealType AddToAttributeBasicValue(HealType value)
        {
            throw new System.NotSupportedException();
        }

        public HealType AddToAttributeValue(HealType value)
        {
            throw new System.NotSupportedException();
        }

        public HealType AddToAttributeCurrentValue(HealType value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Sets the basic value before recalculating because ApplyUpgrade reads it; an empty or
        /// null list assigns the basic value straight to Value.
        /// </summary>
        private void ResetInner(HealType newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;
            if (attributeUpgradeModels != null && attributeUpgradeModels.Count>0)
                ApplyUpgrade(attributeUpgradeModels, null);
            else
                Value = newBasicValue;
        }
    }
}
