/*
 * Keeps an entity's BehaviourMode attribute as a basic value and an effective value, the latter
 * recomputed from the upgrade list by the base class's CalculateValue. The basic value comes
 * either from the entity's attribute model or, with the shorter constructor, from the attribute
 * model's default. After construction, ApplyUpgrade, Reset and ResetToDefault rebuild the
 * effective value, and any change is pushed to the owning entity. Members for a current value,
 * direct setting or addition throw NotSupportedException.
 */
using System.Collections.Generic;

using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    public class BehaviourModeEnumEntityAttribute : 
        BaseEnumEntityAttribute<BehaviourMode>, IEntityAttribute<BehaviourMode>, IEntityAttribute
    {
        private readonly IEntityToAttribute<BehaviourMode> _entity;
        private readonly AttributeModel _attributeModel;

        BehaviourMode _basicValue;
        public BehaviourMode BasicValue
        {
            get => _basicValue;
            private set => _basicValue = value;
        }

        BehaviourMode _value;
        public BehaviourMode Value
        {
            get => _value;
            private set
            {
                // Assigning an equal mode returns early, so the entity is only notified of real
                // changes.
                if (_value == value)
                    return;

                var oldValue = _value;
                _value = value;
                _entity.AttributeValueChanged(_attributeModel.Code, _value, oldValue);
            }
        }

        public BehaviourMode CurrentValue => throw new System.NotSupportedException();

        public BehaviourModeEnumEntityAttribute(
            IEntityToAttribute<BehaviourMode> entity, 
            EntityAttributeModel entityAttributeModel,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades)
            : this(entity, attributeModel, entityAttributeModel.BasicBehaviourMode, initialUpgrades) 
        { 
        }

        public BehaviourModeEnumEntityAttribute(
            IEntityToAttribute<BehaviourMode> entity,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades)
            : this(entity, attributeModel, attributeModel.DefaultBehaviourMode, initialUpgrades)
        {
        }

        private BehaviourModeEnumEntityAttribute(
            IEntityToAttribute<BehaviourMode> entity,
            AttributeModel attributeModel,
            BehaviourMode initialValue,
            List<AttributeUpgradeModel> initialUpgrades)
        {
            _entity = entity;
            _attributeModel = attributeModel;
            _basicValue = initialValue;
            // The field is written directly, so building the attribute never calls
            // AttributeValueChanged.
            _value = CalculateValue(initialUpgrades, attributeModel.Code, initialValue);
        }

        /// <summary>
        /// newUpgrade is not read; Value is recomputed from allUpgrades and the stored basic value,
        /// and only the first upgrade matching this attribute's code counts, so list order decides
        /// which replacement wins.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> allUpgrades, AttributeUpgradeModel newUpgrade)
        {
            Value = CalculateValue(allUpgrades, _attributeModel.Code, _basicValue);
        }

        /// <summary>
        /// latestUpgrades is not read; the new basic value comes from the entity attribute model
        /// and the effective value from totalAttributeUpgrades.
        /// </summary>
        public void Reset(EntityAttributeModel entityAttributeModel, List<AttributeUpgradeModel> totalAttributeUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            var entityValue = entityAttributeModel.BasicBehaviourMode;
            ResetInner(entityValue, totalAttributeUpgrades);
        }

        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            var defaultValue = _attributeModel.DefaultBehaviourMode;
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

        public void SetValue(BehaviourMode newValue)
        {
            throw new System.NotSupportedException();
        }

        public void SetCurrentValue(BehaviourMode newCurrentValue)
        {
            // Unlike its siblings this one throws with a message naming the attribute code.
            throw new System.NotSupportedException($"To set value for attribute {_attributeModel.Code} with HasCurrentValue=true newCurrentValue is required!");
        }

        public BehaviourMode AddToAttributeBasicValue(BehaviourMode value)
        {
            throw new System.NotSupportedException();
        }

        public BehaviourMode AddToAttributeValue(BehaviourMode value)
        {
            throw new System.NotSupportedException();
        }

        public BehaviourMode AddToAttributeCurrentValue(BehaviourMode value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// BasicValue must be stored before ApplyUpgrade runs, since the recalculation reads the
        /// stored basic value. A null or empty list sets Value to the basic value directly; either
        /// path notifies the entity only if the effective value changed.
        /// </summary>
        private void ResetInner(BehaviourMode newBasicValue, List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            BasicValue = newBasicValue;
            if (attributeUpgradeModels != null && attributeUpgradeModels.Count>0)
                ApplyUpgrade(attributeUpgradeModels, null);
            else
                Value = newBasicValue;
        }
    }
}
