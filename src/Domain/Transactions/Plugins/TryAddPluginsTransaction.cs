/*
 * Turns each plugin code on a building's model into its own AddPluginTransaction, queued in array
 * order. A null plugin array counts as nothing to add.
 */
using Orx.Core.Domain.Messengers;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Transactions.Plugins
{
    public class TryAddPluginsTransaction: BaseTransaction
    {
        private readonly ITileBuilding _building;

        public TryAddPluginsTransaction(ITileBuilding building)
        {
            _building = building;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var plugins = _building.BuildingModel.Plugins;
            if (plugins == null)
            {
                return true; // building has no plugins
            }

            // An empty array queues nothing and still succeeds.
            for (var i = 0; i < plugins.Length; i++)
            {
                transactionsQueue.Enqueue(new AddPluginTransaction(plugins[i], _building));
            }

            return true;
        }
    }
}
