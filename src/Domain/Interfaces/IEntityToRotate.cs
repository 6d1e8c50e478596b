/*
 * Joins targeting, moving and attribute contracts into one rotatable entity.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityToRotate : IEntityWithTarget, IMovingEntity, IEntityWithAttributes
    {
    }
}
