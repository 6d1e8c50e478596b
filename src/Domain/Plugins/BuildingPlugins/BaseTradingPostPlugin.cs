/*
 * Tracks which cells of the building's external trading zone are free of obstacles. The plugin
 * counts as active while at least one of them is free. TradingPostPathCells holds the building's
 * own cells plus the free external cells. The constructor builds this set from the obstacle
 * observer and then registers for obstacle-cell added and removed events. The two Consume methods
 * keep the set current and call PluginDeactivated or PluginActivated on the building only when the
 * free count moves between zero and one. Subclasses may override the removal handler but should
 * call the base first.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public abstract class BaseTradingPostPlugin : BaseEntity, ITradingPostPlugin,
        IConsumer<ObstacleCellAddedEventArgs>,
        IConsumer<ObstacleCellRemovedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly HashSet<Cell> _activeExternalTradingCells;
        /// <summary>
        /// Only constructed with buildings that implement ITradingPost; the constructor's cast
        /// throws otherwise.
        /// </summary>
        protected readonly ITradingPost Building;
        public HashSet<Cell> TradingPostPathCells { get; }
        public PluginType PluginType { get; }

        public bool IsActive { get; private set; }

        protected BaseTradingPostPlugin(PluginType pluginType, IBuilding building, IObstacleObserver obstacleObserver, MissionMessenger missionMessenger)
        {
            Building = (ITradingPost) building;
            PluginType = pluginType;
            _missionMessenger = missionMessenger;
            
            // set entrances
            _activeExternalTradingCells = new HashSet<Cell>();
            foreach (var cell in building.Obstacle.ExternalTradingZone)
            {
                if (!obstacleObserver.IsObstacle(cell))
                {
                    _activeExternalTradingCells.Add(cell);
                }
            }
            // The starting state is set here without notifying the building; only later
            // transitions call PluginActivated or PluginDeactivated.
            IsActive = _activeExternalTradingCells.Count > 0;

            // finish
            TradingPostPathCells = new HashSet<Cell>(building.Obstacle.Cells);
            TradingPostPathCells.UnionWith(_activeExternalTradingCells);
            _missionMessenger.ObstacleCellAddedEventHandler.Register(this);
            _missionMessenger.ObstacleCellRemovedEventHandler.Register(this);
        }

        public void Consume(ObstacleCellAddedEventArgs eventArgs)
        {
            var cell = eventArgs.ObstacleCell.Cell;

            // Remove returns false for cells outside the free set, so obstacles on unrelated cells
            // are ignored.
            if (_activeExternalTradingCells.Remove(cell))
            {
                TradingPostPathCells.Remove(cell);
                // Reaching zero means the last free entrance just closed, so the building is told
                // once per transition.
                if (_activeExternalTradingCells.Count == 0)
                {
                    IsActive = false;
                    Building.PluginDeactivated();
                }
            }
        }

        public virtual void Consume(ObstacleCellRemovedEventArgs eventArgs)
        {
            var cell = eventArgs.ObstacleCell.Cell;

            // The containment check ignores cells outside this building's external zone, and Add
            // returns false for a cell already free, so duplicates change nothing.
            if (Building.Obstacle.ExternalTradingZone.Contains(cell) && _activeExternalTradingCells.Add(cell))
            {
                TradingPostPathCells.Add(cell);
                // A count of exactly one after adding means the set was empty before, which is the
                // inactive-to-active transition.
                if (_activeExternalTradingCells.Count == 1)
                {
                    IsActive = true;
                    Building.PluginActivated();    
                }
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.ObstacleCellAddedEventHandler.Remove(this);
            _missionMessenger.ObstacleCellRemovedEventHandler.Remove(this);
        }
    }
}
