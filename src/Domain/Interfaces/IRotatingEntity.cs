/*
 * Exposes an entity's rotation angle as a float.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IRotatingEntity
    {
        float Angle { get; }
    }
}
