/*
 * Tracks, per grid cell, the obstacles that forbid decoration, creating an AntiDecorationCell
 * record the first time an entity lists that cell. Registering or deleting an entity updates each
 * of its cells' records, and when a record's AddObstacle or RemoveObstacle returns true the
 * matching added or removed event is raised through the mission messenger. CanBeDecorated answers
 * queries from the same dictionary.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    public class AntiDecorationObserver : IAntiDecorationObserver
    {
        private readonly MissionMessenger _missionMessenger;

        /// <summary>
        /// Entries are created lazily in RegisterTarget and never removed here, so a cell keeps its
        /// record after all its obstacles are gone.
        /// </summary>
        private readonly Dictionary<Cell, AntiDecorationCell> _cells = new Dictionary<Cell, AntiDecorationCell>();

        public AntiDecorationObserver(MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
        }

        public Dictionary<Cell, AntiDecorationCell> Cells => _cells;

        public void RegisterTarget(IEntityAntiDecor entity)
        {
            int antiDecorationCellsLength = entity.AntiDecorationCells.Length;
            for (int i = 0; i < antiDecorationCellsLength; i++)
            {
                var cell = entity.AntiDecorationCells[i];
                if (!_cells.TryGetValue(cell, out var antiDecorationCell))
                {
                    antiDecorationCell = new AntiDecorationCell(cell);
                    _cells.Add(cell, antiDecorationCell);
                }

                if (antiDecorationCell.AddObstacle())
                {
                    _missionMessenger.AntiDecorationAddedEventHandler.Invoke(new AntiDecorationAddedEventArgs(cell));
                }
            }
        }

        public void DeleteTarget(IEntityAntiDecor entity)
        {
            int antiDecorationCellsLength = entity.AntiDecorationCells.Length;
            for (int i = 0; i < antiDecorationCellsLength; i++)
            {
                var cell = entity.AntiDecorationCells[i];
                // A cell that was never registered is skipped, so deleting an unregistered entity
                // does nothing.
                if (_cells.TryGetValue(cell, out var antiDecorationCell))
                {
                    if (antiDecorationCell.RemoveObstacle())
                    {
                        _missionMessenger.AntiDecorationRemovedEventHandler.Invoke(new AntiDecorationRemovedEventArgs(cell));
                    }
                }
            }
        }

        public bool CanBeDecorated(Cell cell)
        {
            // A cell with no record has never held an obstacle and counts as decoratable;
            // otherwise its record decides.
            return !_cells.TryGetValue(cell, out var antiDecorationCell) || antiDecorationCell.CanBeDecorated();
        }
    }
}
