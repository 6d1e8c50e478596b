/*
 * Marks every cell of an anti-decoration field placed at a location. Each cell gets an
 * anti-decoration entry, created on first use, and AddObstacle is called on it. An
 * AntiDecorationAdded event is raised straight through the messenger, not the outbox, and only for
 * cells where AddObstacle returns true.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Decorations
{
    public class RemoveDecorationsTransaction : BaseTransaction
    {
        private readonly Point _location;
        private readonly AntiDecorationFieldModel _antiDecorationFieldModel;

        public RemoveDecorationsTransaction(Point location, AntiDecorationFieldModel antiDecorationFieldModel)
        {
            _location = location;
            _antiDecorationFieldModel = antiDecorationFieldModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // The field is never rotated: its cells are computed with Rotation0.
            var cells = ObstacleCellCalculator.GetStructurePartCells(_location, Rotation.Rotation0, _antiDecorationFieldModel.CellCount, _antiDecorationFieldModel.Cells);
            var count = cells.Length;
            var antiDecorationCells = context.AntiDecorationObserver.Cells;
            for (int i = 0; i < count; i++)
            {
                var cell = cells[i];
                // A cell seen for the first time gets a new entry in the observer's map, and later
                // fields overlapping that cell reuse it.
                if (!antiDecorationCells.TryGetValue(cell, out var antiDecorationCell))
                {
                    antiDecorationCell = new AntiDecorationCell(cell);
                    antiDecorationCells.Add(cell, antiDecorationCell);
                }

                if (antiDecorationCell.AddObstacle())
                {
                    context.MissionMessenger.AntiDecorationAddedEventHandler.Invoke(new AntiDecorationAddedEventArgs(cell));
                }
            }
            return true;
        }
    }
}
