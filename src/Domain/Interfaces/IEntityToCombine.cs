/*
 * Lets an entity report a total attribute value, returned as the requested type.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityToCombine : IEntity
    {
        T GetTotalAttributeValue<T>(AttributeEnum attributeEnum);
    }
}
