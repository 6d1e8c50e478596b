/*
 * Plays a card from the orx deck and queues the spells the factory can create, with no target,
 * location, preselection or enchant. Unlike PlayCardTransaction, it does not update quests or
 * check the silver abacus artifact.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Transactions.Cards
{
    public class PlayOrxCardTransaction : BaseTransaction
    {
        private readonly MissionCard _missionCard;

        public PlayOrxCardTransaction(MissionCard missionCard)
        {
            _missionCard = missionCard;
        }

        protected override bool TryProcessInner(
            IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // The card is played from the orx deck, not the player deck, and before its spells are
            // queued.
            context.OrxDeckService.PlayCard(_missionCard);
            
            var spells = _missionCard.CardData.Spells;

            // A null spell array means no spells; spells the factory cannot create are skipped.
            if (spells != null)
            {
                for (int i = 0, length = spells.Length; i < length; i++)
                {
                    var spell = spells[i];
                    if (SpellFactory.TryCreateSpell(spell, null, null, null, context.GameDataManager,
                        out var spellTransaction, EnchantCode.Undefined))
                    {
                        transactionsQueue.Enqueue(spellTransaction);
                    }
                }
            }

            return true;
        }
    }
}
