/*
 * Movement costs for one grid cell. Each cell holds a general cost and separate costs for boreal
 * and approaching-orx movement. All three start at 1, and an obstacle raises them to byte.MaxValue
 * (255).
 */
namespace Orx.Core.Domain.Pathfinding
{
    public class CostCell
    {
        private int _cost = 1;
        private int _borealCost = 1;
        private int _approachingOrxCost = 1;
        
        public int Cost => _cost;
        public int BorealCost => _borealCost;
        public int ApproachingOrxCost => _approachingOrxCost;

        public void AddObstacle(bool isObstacleForBoreal, bool isObstacleForApproachingOrx)
        {
            if (isObstacleForBoreal)
            {
                _borealCost = byte.MaxValue;
            }
            if (isObstacleForApproachingOrx)
            {
                _approachingOrxCost = byte.MaxValue;
            }

            // The general cost is raised for every obstacle, even when neither flag is set.
            _cost = byte.MaxValue;
        }

        /// <summary>
        /// Resets all three costs to 1 no matter which flags the obstacle was added with.
        /// </summary>
        public void RemoveObstacle()
        {
            _approachingOrxCost = 1;
            _borealCost = 1;
            _cost = 1;
        }
    }
}
