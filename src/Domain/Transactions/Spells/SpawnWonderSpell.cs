/*
 * Queues a SpawnWonderTransaction for the wonder code in the spell's "WonderCode" setting instead
 * of spawning the wonder here, and always reports success. The code is read each time the spell is
 * processed.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.Domain.Transactions.Wonders;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class SpawnWonderSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public SpawnWonderSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var wonderCode = _spellModel.Settings["WonderCode"];
            transactionsQueue.Enqueue(new SpawnWonderTransaction(wonderCode));
            return true;
        }
    }
}
