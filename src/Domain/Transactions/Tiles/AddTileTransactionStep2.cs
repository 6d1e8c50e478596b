/*
 * Second half of tile placement. It waits until every building transaction queued by
 * AddTileTransactionStep1 has finished. Then it queues a nomad land part transaction when the tile
 * has nomad land sides, and announces the tile with its finished buildings.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Buildings;
using Orx.Core.Domain.Transactions.NomadLands;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Transactions.Tiles
{
    public class AddTileTransactionStep2 : BaseTransaction
    {
        private readonly List<AddBuildingTransaction> _addBuildingTransactions;
        private readonly Tile _tile;

        public AddTileTransactionStep2(List<AddBuildingTransaction> addBuildingTransactions, Tile tile)
        {
            _addBuildingTransactions = addBuildingTransactions;
            _tile = tile;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Returns false while any building transaction is unfinished. An empty list passes All
            // at once, so a tile without ordinary buildings is announced on the first run.
            if (!_addBuildingTransactions.All(x => x.IsFinished)) {
                return false;
            }

            // Buildings are collected in the order the transactions were created on the tile.
            var addedTileBuildings = _addBuildingTransactions.Select(x => x.Building).ToList();
            if (_tile.HasNomadLandSides) {
                transactionsQueue.Enqueue(new AddNomadLandPartTransaction(_tile, addedTileBuildings));
            }

            context.MissionMessenger.TileAdded(new TileAddedEventArgs(_tile, addedTileBuildings), messageOutbox);

            return true;
        }
    }
}
