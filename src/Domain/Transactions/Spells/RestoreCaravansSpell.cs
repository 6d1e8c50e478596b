/*
 * Calls Restore on every caravan unit in the mission data, using no settings. An empty collection
 * changes nothing, and processing always succeeds.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class RestoreCaravansSpell : BaseTransaction
    {
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            foreach (var caravanUnit in context.MissionDataManager.CaravanUnits)
            {
                caravanUnit.Restore();
            }
            return true;
        }
    }
}
