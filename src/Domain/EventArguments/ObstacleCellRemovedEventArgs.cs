/*
 * Messenger event args carrying the obstacle cell that was removed, read-only after construction.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.EventArguments
{
    public class ObstacleCellRemovedEventArgs : IEventArgs
    {
        public ObstacleCell ObstacleCell { get; }

        public ObstacleCellRemovedEventArgs(ObstacleCell obstacleCell)
        {
            ObstacleCell = obstacleCell;
        }
    }
}
