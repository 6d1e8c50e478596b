/*
 * An entity that exposes a read-only Element for others to read.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IElementProvider : IEntity
    {
        Element Element { get; }
    }
}
