/*
 * Converts a targeted camp into gold. It queues a gold generator at the camp's location worth
 * "GoldPerUnit" for each unit in the camp, then asks the camp to destroy itself.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class MercenaryContractSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Camp _camp;

        public MercenaryContractSpell(SpellModel spellModel, Camp spellTarget)
        {
            _spellModel = spellModel;
            _camp = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var goldPerUnit = int.Parse(_spellModel.Settings["GoldPerUnit"]);
            // For example, 4 units at 25 gold each yield 100. An empty camp yields 0, but a
            // generator is still queued.
            var goldToGive = _camp.Units.Count * goldPerUnit;
            var goldLocation = _camp.Location;
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(goldToGive, goldLocation));
            // The unit count and location are read before the destroy request is made.
            _camp.RequestDestroy();
            return true;
        }
    }
}
