/*
 * Restores the single target passed at construction through its IRestorable Restore method. The
 * target is fixed when the spell is built, and processing always reports success.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class RestoreSpell : BaseTransaction
    {
        private readonly IRestorable _restorableEntity;

        public RestoreSpell(IRestorable spellTarget)
        {
            _restorableEntity = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            _restorableEntity.Restore();
            return true;
        }
    }
}
