/*
 * Adds an IObstacle object to a located entity that has obstacle cells.
 */
using Orx.Core.Domain.Obstacles;

namespace Orx.Core.Domain.Interfaces
{
    public interface ITileEntityWithObstacle : IEntityWithLocation, IEntityWithObstacle
    {
        IObstacle Obstacle { get; }
    }
}
