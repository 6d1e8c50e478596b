/*
 * Messenger event args carrying the obstacle cell that was added, set once in the constructor.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.EventArguments
{
    public class ObstacleCellAddedEventArgs : IEventArgs
    {
        public ObstacleCell ObstacleCell { get; }

        public ObstacleCellAddedEventArgs(ObstacleCell obstacleCell)
        {
            ObstacleCell = obstacleCell;
        }
    }
}
