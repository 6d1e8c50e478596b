/*
 * Common card-play step. It marks the card as played in the player's deck, queues a spell
 * transaction for each spell the factory can create, advances play-card quests, and may queue a
 * gold bonus from the silver abacus artifact. The location, spell target and preselected cards are
 * optional and are only forwarded to the spell factory. Every follow-up is enqueued in that order
 * and runs after this transaction.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Artifacts;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.Domain.Transactions.Villages;

namespace Orx.Core.Domain.Transactions.Cards
{
    public class PlayCardTransaction : BaseTransaction
    {
        private readonly MissionCard _missionCard;
        private readonly Point? _location;
        private readonly IEntity _spellTarget;
        /// <summary>
        /// Null when not supplied; it is passed as-is to every spell created from this card.
        /// </summary>
        private readonly HashSet<Guid> _preselectedCards;

        public PlayCardTransaction(MissionCard missionCard, Point? location, IEntity spellTarget = null, HashSet<Guid> preselectedCards = null)
        {
            _missionCard = missionCard;
            _location = location;
            _spellTarget = spellTarget;
            _preselectedCards = preselectedCards;
        }

        protected override bool TryProcessInner(
            IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var spells = _missionCard.CardData.Spells;
            
            // The deck is updated before any spell is queued, and it receives the same spell
            // target the spells get.
            context.PlayerDeckService.PlayCard(_missionCard, _spellTarget);
            
            PlaySpells(context, transactionsQueue, spells);
            UpdateQuests(context, transactionsQueue);
            TryAddTransactionsBySilverAbacusArtifact(context, transactionsQueue);

            return true;
        }

        private void PlaySpells(IContext context, Queue<ITransaction> transactionsQueue, string[] spells)
        {
            // A null spell array means the card has no spells, and a spell the factory cannot
            // create is skipped without error.
            if (spells != null)
            {
                for (int i = 0, length = spells.Length; i < length; i++)
                {
                    var spell = spells[i];
                    // Spells inherit the card's enchant code.
                    if (SpellFactory.TryCreateSpell(spell, _spellTarget, _location, _preselectedCards, context.GameDataManager, out var spellTransaction, _missionCard.EnchantCode))
                    {
                        transactionsQueue.Enqueue(spellTransaction);
                    }
                }
            }
        }

        private static void UpdateQuests(IContext context, Queue<ITransaction> transactionsQueue)
        {
            var quests = context.QuestObserver.PlayCardsQuests;
            // The quest count is read once, and each finished quest line owned by a village queues
            // one conversion.
            for (int i = quests.Count, j = 0; j < i; j++)
            {
                var quest = quests[j];
                quest.OnMissionCardPlayed();
                
                if (quest.QuestLine.State == QuestKeeperState.KeeperIsFinished)
                {
                    if (quest.QuestLine.EntityWithQuests is Village village)
                    {
                        transactionsQueue.Enqueue(new ConvertVillageToMainBuildingTransaction(village));
                    }
                }
            }
        }

        private static void TryAddTransactionsBySilverAbacusArtifact(IContext context, Queue<ITransaction> transactionsQueue)
        {
            var silverAbacusArtifactSettings = context.ArtifactService.MissionArtifactSettings.SilverAbacus;
            // These settings are null when the mission has no silver abacus artifact, and then no
            // bonus is queued.
            if (silverAbacusArtifactSettings != null)
            {
                var currentGold = context.GoldService.CurrentGold;
                
                // The check is inclusive and uses gold as it stands now, before queued spells run;
                // with a maximum of 10, gold of 10 earns the bonus and 11 does not.
                if (currentGold <= silverAbacusArtifactSettings.MaxGoldAmount)
                {
                    transactionsQueue.Enqueue(new SilverAbacusAddGoldTransaction(silverAbacusArtifactSettings.GoldToAdd));
                }
            }
        }
    }
}
