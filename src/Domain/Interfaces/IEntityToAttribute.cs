/*
 * Defines callbacks an entity receives when one of its attributes changes, each passing the
 * attribute code with the new and old values; the first interface has one method per value kind,
 * and the second is generic over the value type.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityToAttribute
    {
        void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue);
        /// <summary>
        /// The last parameter is the previous current value, not the previous base value.
        /// </summary>
        void AttributeIntegerCurrentValueChanged(AttributeEnum attributeCode, int newValue, int oldCurrentValue);
        void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue);
        void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue);
        void AttributeStringListValueChanged(AttributeEnum attributeCode, string[] newValue, string[] oldValue);
        /// <summary>
        /// The struct and System.Enum constraints limit T to enum types, so enum values are passed
        /// without boxing.
        /// </summary>
        void AttributeEnumValueChanged<T>(AttributeEnum attributeCode, T newValue, T oldValue) where T : struct, System.Enum;

        void AttributeElementChanged(AttributeEnum attributeCode, Element newValue, Element oldValue);
    }

    /// <summary>
    /// The in modifier makes this interface contravariant, so a handler for a base reference type
    /// also serves a more derived type.
    /// </summary>
    public interface IEntityToAttribute<in T>
    {
        void AttributeValueChanged(AttributeEnum attributeCode, T newValue, T oldValue);
        void AttributeCurrentValueChanged(AttributeEnum attributeCode, T newValue, T oldValue);
    }
}
