/*
 * Starts spawning a wave. It unlocks the next village and plays the next collection of orc cards
 * marked to play on wave spawn. The wave is spawned at once if no such collection remains;
 * otherwise SpawnWaveTransactionStep2 is queued behind the card transactions to spawn it once they
 * finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Cards;

namespace Orx.Core.Domain.Transactions.Waves
{
    public class SpawnWaveTransactionStep1 : BaseTransaction
    {
        private readonly Wave _wave;

        public SpawnWaveTransactionStep1(Wave wave)
        {
            _wave = wave;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // A village is unlocked on every wave spawn, before any cards are played.
            context.VillageService.UnlockNextVillage();

            var playCardTransactions = PlayOrxCardsOnWaveSpawning(context, transactionsQueue);
            // Null means no collection was left. An empty list, where every card was used up,
            // still goes through Step2, which then finds nothing to wait for.
            if (playCardTransactions != null) {
                transactionsQueue.Enqueue(new SpawnWaveTransactionStep2(_wave, playCardTransactions));
            } else {
                context.WaveService.SpawnWave(_wave);
            }

            return true;
        }

        private List<PlayOrxCardTransaction> PlayOrxCardsOnWaveSpawning(IContext context, Queue<ITransaction> transactionsQueue)
        {
            // Each wave consumes the first remaining collection, which is removed from the deck
            // service's collection.
            var playOnWaveCardsCollections = context.OrxDeckService.RemainingCardsPlayOnWaveCollections;
            if (playOnWaveCardsCollections.Count < 1) {
                return null;
            }

            var playCardTransactions = new List<PlayOrxCardTransaction>();
            var codes = playOnWaveCardsCollections.First();
            playOnWaveCardsCollections.Remove(codes);
            foreach (var code in codes) {
                var card = context.MissionDataManager.OrxMissionCards[code];
                // Only cards with UseCountLeft exactly 0 are skipped. Each played card is queued
                // before Step2.
                if (card.UseCountLeft != 0) {
                    var playCardTransaction = new PlayOrxCardTransaction(card);
                    playCardTransactions.Add(playCardTransaction);
                    transactionsQueue.Enqueue(playCardTransaction);
                }
            }

            return playCardTransactions;
        }
    }
}
