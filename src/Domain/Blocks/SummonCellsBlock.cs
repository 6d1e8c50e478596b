/*
 * Tracks which cells of an obstacle's primary and secondary summon zones are free of obstacles,
 * and returns the free cell nearest a destination, preferring the primary zone. The free sets
 * start from the obstacle observer at construction. After that they follow obstacle-cell added and
 * removed messages from the mission messenger, which this block registers to consume.
 * OnDeactivated fires when a blocked cell leaves no free cells, and OnActivated fires when the
 * first cell becomes free again. Disposed unregisters both consumers.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Orx.Core.Common;
    using Orx.Core.Domain.EventArguments;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Obstacles;

    public class SummonCellsBlock : BaseEntity, IConsumer<ObstacleCellAddedEventArgs>, IConsumer<ObstacleCellRemovedEventArgs>
    {
        public event Action OnActivated;
        public event Action OnDeactivated;

        public bool IsActive => _activePrimarySummonCells.Any() || _activeSecondarySummonCells.Any();

        private readonly HashSet<Cell> _primarySummonCells;
        private readonly HashSet<Cell> _secondarySummonCells;
        /// <summary>
        /// The active sets are subsets of the zone sets: a cell is in one only if it belongs to
        /// that zone and is currently not an obstacle.
        /// </summary>
        private readonly HashSet<Cell> _activePrimarySummonCells = new HashSet<Cell>();
        private readonly HashSet<Cell> _activeSecondarySummonCells = new HashSet<Cell>();
        private readonly MissionMessenger _missionMessenger;

        public SummonCellsBlock(IObstacle obstacle, IObstacleObserver obstacleObserver, MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
            _primarySummonCells = obstacle.PrimarySummonZone;
            _secondarySummonCells = obstacle.SecondarySummonZone;

            foreach (var primaryCell in obstacle.PrimarySummonZone)
            {
                if (!obstacleObserver.IsObstacle(primaryCell)) _activePrimarySummonCells.Add(primaryCell);
            }
            foreach (var secondaryCell in obstacle.SecondarySummonZone)
            {
                if (!obstacleObserver.IsObstacle(secondaryCell)) _activeSecondarySummonCells.Add(secondaryCell);
            }
            _missionMessenger.ObstacleCellAddedEventHandler.Register(this);
            _missionMessenger.ObstacleCellRemovedEventHandler.Register(this);
        }

        /// <summary>
        /// Any free primary cell wins, even when a secondary cell is nearer; with no free cells it
        /// returns false and Cell.zero.
        /// </summary>
        public bool TryGetSummonZoneCell(Cell destinationCell, out Cell summonCell)
        {
            summonCell = Cell.zero;
            bool result = false;
            if (_activePrimarySummonCells.Any())
            {
                summonCell = GetNearestCell(_activePrimarySummonCells, destinationCell);
                result = true;
            }
            else if (_activeSecondarySummonCells.Any())
            {
                summonCell = GetNearestCell(_activeSecondarySummonCells, destinationCell);
                result = true;
            }

            return result;
        }

        private Cell GetNearestCell(HashSet<Cell> cells, Cell destinationCell)
        {
            Cell result = Cell.zero;
            var minDistance = float.PositiveInfinity;
            foreach (var cell in cells)
            {
                var distance = Cell.Distance(cell, destinationCell);
                // Strict less-than keeps the first cell met at the minimum distance, and HashSet
                // enumeration order is unspecified, so a tie may resolve to any of the tied cells.
                if (distance < minDistance)
                {
                    result = cell;
                    minDistance = distance;
                }
            }

            return result;
        }

        public void Consume(ObstacleCellAddedEventArgs eventArgs)
        {
            var cell = eventArgs.ObstacleCell.Cell;
            // Only a cell that was free in one of the zones triggers the check; the short-circuit
            // stops after a successful removal from the primary set.
            if (_activePrimarySummonCells.Remove(cell) || _activeSecondarySummonCells.Remove(cell))
            {
                if(!IsActive) OnDeactivated?.Invoke();
            }
        }

        public void Consume(ObstacleCellRemovedEventArgs eventArgs)
        {
            var cell = eventArgs.ObstacleCell.Cell;
            // Because && binds tighter than ||, the cell must belong to a zone and be newly added
            // to that zone's free set; an already free cell, or one outside both zones, changes
            // nothing.
            if (_primarySummonCells.Contains(cell) && _activePrimarySummonCells.Add(cell) ||
                _secondarySummonCells.Contains(cell) && _activeSecondarySummonCells.Add(cell))
            {
                // A total of one means the free sets just went from empty to non-empty: with 0
                // free cells, this cell makes 1 and raises OnActivated, while with 2 free already
                // the new total is 3 and no event fires.
                if (_activePrimarySummonCells.Count + _activeSecondarySummonCells.Count == 1)
                    OnActivated?.Invoke();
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
