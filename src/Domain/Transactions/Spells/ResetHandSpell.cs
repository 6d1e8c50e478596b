/*
 * Resets the player's last hand through the deck service. No settings or targets are used, and
 * processing always succeeds.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class ResetHandSpell : BaseTransaction
    {
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            context.PlayerDeckService.ResetLastHand();
            return true;
        }
    }
}
