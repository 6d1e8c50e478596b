/*
 * Asks the player deck service to upgrade the last hand. The spell takes no settings or target and
 * returns true once the call completes.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class EtherlordSpell : BaseTransaction
    {
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            context.PlayerDeckService.UpgradeLastHand();
            return true;
        }
    }
}
