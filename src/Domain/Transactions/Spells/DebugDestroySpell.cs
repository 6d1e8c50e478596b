/*
 * Kills the target outright, passing false to Kill, when the target is an alive entity. For any
 * other target, or a null target, the field stays null and the spell only reports success.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class DebugDestroySpell : BaseTransaction
    {
        private readonly IAliveEntity _aliveEntity;

        public DebugDestroySpell(IEntity spellTarget)
        {
            if (spellTarget is IAliveEntity aliveEntity)
            {
                _aliveEntity = aliveEntity;
            }
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            _aliveEntity?.Kill(false);
            return true;
        }
    }
}
