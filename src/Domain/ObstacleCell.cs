/*
 * Tracks how many obstacles sit on one grid cell, keeping separate counts for those that block
 * Boreal and those that block approaching orx. Add and Remove report when the cell first becomes
 * blocked and when it becomes free again.
 */
using Orx.Core.Common;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Изменяемая клетка с препятствием
    /// </summary>
    public class ObstacleCell
    {
        public Cell Cell { get; }
        /// <summary>
        /// Counts every obstacle. The two counters below count only obstacles flagged for that
        /// group.
        /// </summary>
        private int _obstacleCount;
        private int _obstacleForBorealCount;
        private int _obstacleForApproachingOrxCount;

        public bool IsObstacleForBoreal() => _obstacleForBorealCount > 0;
        public bool IsObstacleForApproachingOrx() => _obstacleForApproachingOrxCount > 0;

        public ObstacleCell(Cell cell)
        {
            Cell = cell;
        }

        /// <summary>
        /// Добавляет отслеживаемое препятствие
        /// </summary>
        /// <returns>Был ли это первый препятствие на клетке</returns>
        public bool AddObstacle(bool isObstacleForBoreal, bool isObstacleForApproachingOrx)
        {
            // Adding (true, false) and then (false, true) gives a total of 2 with 1 in each group,
            // and only the first call returns true.
            _obstacleCount++;
            if (isObstacleForBoreal)
                _obstacleForBorealCount++;
            if (isObstacleForApproachingOrx)
                _obstacleForApproachingOrxCount++;

            return _obstacleCount == 1;
        }

        /// <summary>
        /// Удаляет отслеживаемое препятствие
        /// </summary>
        /// <returns>Было ли это последнее препятствие на клетке</returns>
        public bool RemoveObstacle(bool isObstacleForBoreal, bool isObstacleForApproachingOrx)
        {
            // Callers must pass the same flags used when adding, or the group counters drift away
            // from the total. Removing with no obstacles left drives the counts negative.
            _obstacleCount--;
            if (isObstacleForBoreal)
                _obstacleForBorealCount--;
            if (isObstacleForApproachingOrx)
                _obstacleForApproachingOrxCount--;

            return _obstacleCount == 0;
        }

        public bool IsObstacle()
        {
            return _obstacleCount > 0;
        }
    }
}
