/*
 * Takes one preselected card out of the player's deck. In exchange it queues a gold generator at
 * the map center for the amount in the "DelayedGoldAmount" setting, and processing always
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class KarmicDonationSpell : BaseTransaction
    {
        private const string DelayedGoldAmountSettingsKey = "DelayedGoldAmount";
        private const string NumberOfCardsToRemoveSettingsKey = "NumberOfCardsToRemove";
        
        private readonly SpellModel _spellModel;
        /// <summary>
        /// Supplied by the caller and must hold at least one card.
        /// </summary>
        private readonly HashSet<Guid> _preselectedCards;
        
        public KarmicDonationSpell(SpellModel spellModel, HashSet<Guid> preselectedCards)
        {
            _spellModel = spellModel;
            _preselectedCards = preselectedCards;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            // Parsed before the card is stolen, so a bad setting throws with the deck untouched.
            var delayedGoldAmount = int.Parse(_spellModel.Settings[DelayedGoldAmountSettingsKey]);

            // First() throws on an empty set. With several entries only one is stolen, picked by
            // the set's enumeration order.
            context.PlayerDeckService.StealCard(_preselectedCards.First());
            
            // The gold is created by a separate queued transaction rather than here.
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(delayedGoldAmount, Point.Center));
            return true;
        }
    }
}
