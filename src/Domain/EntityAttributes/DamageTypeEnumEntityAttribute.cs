/*
 * Tracks a DamageType attribute for one entity: a basic value, plus an effective value that the
 * first matching upgrade may replace through CalculateValue. One public constructor seeds the
 * basic value from the entity attribute model, the other from the attribute model's default; both
 * compute the effective value without notifying anyone. ApplyUpgrade, Reset and ResetToDefault
 * later recompute it, and the Value setter reports any change to the entity. Current-value, setter
 * and add members are unsupported and throw.
 */
using System.Collections.Generic;

using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    public class DamageTypeEnumEntityAttribute : 
        BaseEnumEntityAttribute<DamageType>, IEntityAttribute<DamageType>, IEntityAttribute
    {
        private readonly IEntityToAttribute<DamageType> _entity;
        private readonly AttributeModel _attributeModel;

        DamageType _basicValue;
        public DamageType BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        DamageType _value;
        public DamageType Value
        {
            get => _value;
            private set
            {
                // An unchanged damage type skips the notification entirely.
                if (_value == value)
                    return;

                var oldValue = _value;
                _value = value;
                _entity.AttributeValueChanged(_attributeModel.Code, _value, oldValue);
            }
        }

        /// <summary>
        /// Enum attributes keep no separate current value, so reading this property throws.
        /// </summary>
        public DamageType CurrentValue => throw new System.NotSupportedException();

        public DamageTypeEnumEntityAttribute(
            IEntityToAttribute<DamageType> entity, 
            EntityAttributeModel entityAttributeModel,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades)
            : this(entity, attributeModel, entityAttributeModel.BasicDamageType, initialUpgrades)
        {
            
        }

        public DamageTypeEnumEntityAttribute(
            IEntityToAttribute<DamageType> entity,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades)
            : this(entity, attributeModel, attributeModel.DefaultDamageType, initialUpgrades)
        {
        }

        private DamageTypeEnumEntityAttribute(
            IEntityToAttribute<DamageType> entity,
            AttributeModel attributeModel,
            DamageType initialValue,
            List<AttributeUpgradeModel> initialUpgrades)
        {
            _entity = entity;
            _attributeModel = attributeModel;
            _basicValue = initialValue;
            // Assigning the backing field keeps construction silent; AttributeValueChanged is not
            // raised for the starting value.
            _value = CalculateValue(initialUpgrades, attributeModel.Code, initialValue);
        }

        /// <summary>
        /// The newUpgrade argument plays no part; the full list is re-scanned against the stored
        /// basic value. Example: if the first upgrade for this code names a damage type that does
        /// not parse, the basic value is kept even if a later entry is valid.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> allUpgrades, AttributeUpgradeModel newUpgrade)
        {
            Value = CalculateValue(allUpgrades, _attributeModel.Code, _basicValue);
        }

        /// <summary>
        /// Only totalAttributeUpgrades is used; latestUpgrades is ignored and the basic value is
        /// reloaded from the entity model.
        /// </summary>
        public void Reset(EntityAttributeModel entityAttributeModel, List<AttributeUpgradeModel> totalAttributeUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            var entityValue = entityAttributeModel.BasicDamageType;
            ResetInner(entityValue, totalAttributeUpgrades);
        }

        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            var defaultValue = _attributeModel.DefaultDamageType;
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

        public void SetValue(DamageType newValue)
        {
            throw new System.NotSupportedException();
        }

        public void SetCurrentValue(DamageType newCurrentValue)
        {
            throw new System.NotSupportedException($"To set value for attribute {_attributeModel.Code} with HasCurrentValue=true newCurrentValue is required!");
        }

        public DamageType AddToAttributeBasicValue(DamageType value)
        {
            throw new System.NotSupportedException();
        }

        public DamageType AddToAttributeValue(DamageType value)
        {
            throw new System.NotSupportedException();
        }

        public DamageType AddToAttributeCurrentValue(DamageType value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Order matters: ApplyUpgrade reads _basicValue, so it must be updated first. With no
        /// upgrades, Value drops back to the basic value, which also undoes an earlier replacement.
        /// </summary>
        private void ResetInner(DamageType newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;
            if (attributeUpgradeModels != null && attributeUpgradeModels.Count>0)
                ApplyUpgrade(attributeUpgradeModels, null);
            else
                Value = newBasicValue;
        }
    }
}
