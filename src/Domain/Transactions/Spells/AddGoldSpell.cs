/*
 * Spell transaction that queues a gold generator for the amount in the GoldToAdd setting, at the
 * given location or at the map centre.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;
using System.Collections.Generic;
using Orx.Core.Domain.Transactions.Gold;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AddGoldSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Point? _location;

        public AddGoldSpell(SpellModel spellModel, Point? location)
        {
            _spellModel = spellModel;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // int.Parse throws if GoldToAdd is missing or not an integer.
            var goldToAdd = int.Parse(_spellModel.Settings["GoldToAdd"]);
            // A null location falls back to Point.Center. The gold itself is granted later, when
            // the queued generator transaction runs.
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(goldToAdd, _location ?? Point.Center, null));
            return true;
        }
    }
}
