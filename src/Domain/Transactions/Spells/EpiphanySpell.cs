/*
 * Restores "UseCountToRestore" uses to every card currently in the discard pile, finding each card
 * by its guid in the mission card table.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class EpiphanySpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public EpiphanySpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var useCountToRestore =
                int.Parse(_spellModel.Settings["UseCountToRestore"]);

            foreach (var cardGuid in context.MissionDataManager.DiscardedCards)
            {
                // Only use counts change here. The cards are not moved out of the discard pile.
                var card = context.MissionDataManager.MissionCards[cardGuid];
                card.RestoreUseCount(useCountToRestore);
            }

            return true;
        }
    }
}
