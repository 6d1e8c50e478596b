/*
 * Lists an entity's obstacle cells and whether it blocks boreal units or approaching orx.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithObstacle : IEntity
    {
        Cell[] ObstacleCells { get; }
        bool IsObstacleForBoreal { get; }
        bool IsObstacleForApproachingOrx { get; }
    }
}
