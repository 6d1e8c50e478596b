/*
 * Keeps a grid of CostCell objects in step with obstacles. The constructor builds the grid,
 * applies every obstacle the observer already knows, and then registers with the mission messenger
 * for obstacle added and removed events. Each event changes one cell and raises OnUpdated with the
 * whole cost array. Signed cell coordinates are shifted by MaxX and MaxY to become array indices.
 * Disposal unregisters both handlers.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding
{
    public class CostField : BaseField, ICostField, IConsumer<ObstacleCellAddedEventArgs>, IConsumer<ObstacleCellRemovedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        
        private CostCell[,] _costs;
        public CostCell[,] Costs => _costs;
        
        public event UpdatedEventHandler OnUpdated;
        
        public CostField(IObstacleObserver obstacleObserver, MissionMessenger missionMessenger, int width, int height, int maxX, int maxY) : base(width, height, maxX, maxY)
        {
            _missionMessenger = missionMessenger;

            // The grid must exist before the known obstacles are applied below, because
            // AddObstacle indexes into it.
            InitCostCells();
            foreach (var cell in obstacleObserver.ObstacleCells)
            {
                // Obstacles that exist before construction arrive through this loop, not through
                // the added event, so the handlers are registered afterwards.
                AddObstacle(cell.Value);
            }
            
            _missionMessenger.ObstacleCellAddedEventHandler.Register(this);
            _missionMessenger.ObstacleCellRemovedEventHandler.Register(this);
        }
        
        /// <summary>
        /// Converts a world point to its cell and returns the general cost: 1 for open ground and
        /// 255 for any obstacle.
        /// </summary>
        public int GetCostOnCentralPointPosition(Point point)
        {
            Cell obstacleOn = point.ToCell();
            return GetCostCell(obstacleOn).Cost;
        }

        public void Consume(ObstacleCellAddedEventArgs eventArgs)
        {
            AddObstacle(eventArgs.ObstacleCell);
            // Listeners receive a reference to the live array, so they see later changes to the
            // cells.
            OnUpdated?.Invoke(_costs);
        }

        public void Consume(ObstacleCellRemovedEventArgs eventArgs)
        {
            // Removal resets every cost of the cell in one step, whatever the obstacle blocked.
            GetCostCell(eventArgs.ObstacleCell.Cell).RemoveObstacle();
            OnUpdated?.Invoke(_costs);
        }

        private void AddObstacle(ObstacleCell obstacleCell)
        {
            GetCostCell(obstacleCell.Cell).AddObstacle(obstacleCell.IsObstacleForBoreal(), obstacleCell.IsObstacleForApproachingOrx());
        }
        
        private void InitCostCells()
        {
            _costs = new CostCell[Width,Height];
            for (int i = 0; i < Width; i++)
            {
                for (int j = 0; j < Height; j++)
                {
                    _costs[i, j] = new CostCell();
                }
            }
        }

        private CostCell GetCostCell(Cell cell)
        {
            // Example: with MaxX = 10 and MaxY = 8, cell (-10, 3) maps to index [0, 11]. A cell
            // whose shifted index falls outside the Width by Height array throws
            // IndexOutOfRangeException.
            return _costs[cell.x + MaxX, cell.y + MaxY];
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.ObstacleCellAddedEventHandler.Remove(this);
            _missionMessenger.ObstacleCellRemovedEventHandler.Remove(this);
        }
    }
}
