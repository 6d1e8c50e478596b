/*
 * Spell transaction that gives the player the item whose code is stored under the Item setting,
 * through the item service.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AddItemSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AddItemSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            string itemCode;
            try {
                // A missing Item key is turned into an ApplicationException naming the spell code.
                // No item is added in that case.
                itemCode = _spellModel.Settings["Item"];
            } catch (KeyNotFoundException) {
                throw new ApplicationException($"Spell with Code {_spellModel.Code} is MISSING \"Item\" in Settings!");
            }

            context.ItemService.AddItem(itemCode);

            return true;
        }
    }
}
