/*
 * Holds an entity's element as an Element built from an ElementCode, which is parsed from text in
 * the game models, and reports changes to the owning entity. The public constructors chain into
 * one private constructor that only stores fields. They choose the starting element from an
 * explicit value, from the model's BasicEnumValue, or from Neutral. Upgrades and resets add or
 * replace elements from ReplaceEnum strings. Every current-value and arithmetic member throws
 * NotSupportedException, because this attribute keeps only a single value.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using AttributeEnum = Orx.Core.GameData.Enums.AttributeEnum;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.EntityAttributes
{
    /// <summary>
    /// InitializationBehaviour:
    /// Entity is not null;
    /// BasicEnumValue is not null;
    /// UpgradeCalculation: Replace enum
    /// </summary>
    public class ElementEntityAttribute : IEntityAttribute<Element>
    {
        /// <summary>
        /// Receives the change notification raised by InvokeEventIfChanged.
        /// </summary>
        private readonly IEntityToAttribute<Element> _entity;
        /// <summary>
        /// Kept only for its Code, which names the attribute in parse error messages.
        /// </summary>
        private readonly AttributeModel _attributeModel;

        private Element _value;

        /// <summary>
        /// Neutral is the default element; IsValueDefault compares codes against it.
        /// </summary>
        public Element BasicValue => Element.Neutral;

        public Element Value
        {
            get => _value;
            private set => _value = value;
        }

        public Element CurrentValue => throw new NotSupportedException();

        /// <summary>
        /// Parses entityAttributeModel.BasicEnumValue, and throws NotSupportedException if it is
        /// null, empty or not an ElementCode name.
        /// </summary>
        public ElementEntityAttribute(
            IEntityToAttribute<Element> entity,
            AttributeModel attributeModel,
            EntityAttributeModel entityAttributeModel, 
            List<AttributeUpgradeModel> initialUpgrades) 
            : this(entity, attributeModel, CalculateValue(initialUpgrades, entityAttributeModel.BasicEnumValue, attributeModel.Code))
        {
        }

        public ElementEntityAttribute(
            IEntityToAttribute<Element> entity,
            AttributeModel attributeModel,
            List<AttributeUpgradeModel> initialUpgrades)
            : this(entity, attributeModel, CalculateValue(initialUpgrades, null, attributeModel.Code))
        {
        }

        /// <summary>
        /// Takes the given element, or the entity model's BasicEnumValue when it is null.
        /// </summary>
        public ElementEntityAttribute(
            IEntityToAttribute<Element> entity,
            EntityAttributeModel entityAttributeModel,
            AttributeModel attributeModel,
            Element? element)
            : this(entity, attributeModel, element ?? CalculateValue(null, entityAttributeModel.BasicEnumValue, attributeModel.Code))
        {
        }

        /// <summary>
        /// Takes the given element, or Neutral when it is null.
        /// </summary>
        public ElementEntityAttribute(IEntityToAttribute<Element> entity, AttributeModel attributeModel, Element? element)
            : this(entity, attributeModel, element ?? Element.Neutral)
        {
        }

        private ElementEntityAttribute(IEntityToAttribute<Element> entity, AttributeModel attributeModel, Element element)
        {
            _entity = entity;
            _attributeModel = attributeModel;

            _value = element;
        }

        /// <summary>
        /// Parses the new upgrade's ReplaceEnum and adds that element to the held Element through
        /// AddElement. A null upgrade or an empty ReplaceEnum leaves the value as it is.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> allUpgrades, AttributeUpgradeModel newUpgrade)
        {
            var oldValue = _value;
            if (newUpgrade != null && !string.IsNullOrEmpty(newUpgrade.ReplaceEnum) )
            {
                var addingElement = GetValue(newUpgrade.ReplaceEnum, _attributeModel.Code);
                _value.AddElement(addingElement);
            }

            InvokeEventIfChanged(oldValue);
        }

        private static Element CalculateValue(
            List<AttributeUpgradeModel> allUpgrades, string basicEnumValue, AttributeEnum attributeCode)
        {
            return new Element(GetValue(basicEnumValue, attributeCode));
        }

        /// <summary>
        /// Picks the ReplaceEnum of the first Element upgrade in latestUpgrades. It falls back to
        /// BasicEnumValue when latestUpgrades is null, holds no Element upgrade, or that upgrade's
        /// ReplaceEnum is null. The value is rebuilt as a new Element rather than changed in place.
        /// </summary>
        public void Reset(
            EntityAttributeModel entityAttributeModel, 
            List<AttributeUpgradeModel> totalAttributeUpgrades, 
            IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            var oldValue = _value;

            // An empty ReplaceEnum is not null, so ?? does not fall back and GetValue rejects it.
            var element = latestUpgrades
                              ?.FirstOrDefault(x => x.AttributeCode == AttributeEnum.Element)?.ReplaceEnum 
                          ??
                          entityAttributeModel.BasicEnumValue;

            var enumValue = GetValue(element, _attributeModel.Code);

            _value = new Element(enumValue);

            InvokeEventIfChanged(oldValue);
        }

        public void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels)
        {
            //Not used for this attribute type
        }

        public void ResetCurrentValueToValue()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Compares codes only, so any Element with the Neutral code counts as the default.
        /// </summary>
        public bool IsValueDefault()
        {
            return BasicValue.Code == _value.Code;
        }

        public void SetValue(Element newValue)
        {
            var oldValue = _value;
            _value = newValue;

            InvokeEventIfChanged(oldValue);
        }

        public void SetCurrentValue(Element newCurrentValue)
        {
            throw new NotSupportedException();
        }

        public Element AddToAttributeBasicValue(Element value)
        {
            throw new NotSupportedException();
        }

        public Element AddToAttributeValue(Element value)
        {
            throw new NotSupportedException();
        }

        public Element AddToAttributeCurrentValue(Element value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reports the new and the old Element to the entity once per change. Nothing is raised
        /// when != finds them equal.
        /// </summary>
        private void InvokeEventIfChanged(Element oldValue)
        {
            if (oldValue != _value)
            {
                _entity.AttributeValueChanged(AttributeEnum.Element, _value, oldValue);
            }
        }

        /// <summary>
        /// Enum.TryParse with this overload is case-sensitive and also accepts numeric text or
        /// comma-separated names. Failures throw NotSupportedException naming the attribute code
        /// instead of returning a fallback.
        /// </summary>
        private static ElementCode GetValue(string stringValue, AttributeEnum attributeCode)
        {
            if (string.IsNullOrEmpty(stringValue))
            {
                throw new NotSupportedException(
                    $"To init attribute {attributeCode} BasicEnumValue field is required!");
            }

            var result = Enum.TryParse<ElementCode>(stringValue, out var elementCode);
            if (!result)
            {
                throw new NotSupportedException(
                    $"Attribute {attributeCode}: Unable to parse {stringValue} to Enum ElementCode!");
            }

            return elementCode;
        }
    }
}
