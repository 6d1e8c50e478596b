/*
 * Reads an attribute as a basic, regular or current value of a requested type, adds to an
 * attribute, and checks whether an attribute still holds its default.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithAttributes : IDomainEntity
    {
        T GetAttributeBasicValue<T>(AttributeEnum attributeEnum);
        T GetAttributeValue<T>(AttributeEnum attributeEnum);
        T GetAttributeCurrentValue<T>(AttributeEnum attributeEnum);
        T AddToAttributeValue<T>(AttributeEnum attributeEnum, T value);
        bool IsValueDefault(AttributeEnum attributeCode);
    }
}
