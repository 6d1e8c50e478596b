/*
 * Checks for a mission win in two queued steps. The first queues a defeat check for every spawned
 * wave not yet defeated; the second waits until all those checks have finished before deciding.
 * Victory needs both an empty list of waves still to spawn and every spawned wave defeated.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Waves;

namespace Orx.Core.Domain.Transactions.Missions
{
    public class CheckWinTransaction : BaseTransaction
    {
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var checkTransactions = new List<TryDefeatWaveTransaction>();
            foreach (var wave in context.WaveService.SpawnedWaves)
            {
                if (wave.IsDefeated)
                {
                    continue;
                }
                var checkWaveTransaction = new TryDefeatWaveTransaction(wave);
                transactionsQueue.Enqueue(checkWaveTransaction);
                checkTransactions.Add(checkWaveTransaction);
            }
            // Step two is queued after every wave check and holds their list, so it can wait on
            // them.
            transactionsQueue.Enqueue(new CheckWinTransactionStep2(checkTransactions));
            return true;
        }
    }

    internal class CheckWinTransactionStep2 : BaseTransaction
    {
        private readonly List<TryDefeatWaveTransaction> _defeatWaveTransactions;

        public CheckWinTransactionStep2(List<TryDefeatWaveTransaction> defeatWaveTransactions)
        {
            _defeatWaveTransactions = defeatWaveTransactions;
        }
        
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // With no pending checks the list is empty, so All returns true and the decision is
            // made at once.
            if (!_defeatWaveTransactions.All(x => x.IsFinished))
            {
                return false;
            }
            
            if (context.WaveService.WavesToSpawn.Count == 0)
            {
                // Example: with nothing left to spawn and three spawned waves all defeated, Win is
                // called. One undefeated wave leaves the mission running, and the step still
                // returns true.
                var win = context.WaveService.SpawnedWaves.All(x => x.IsDefeated);
                if (win)
                {
                    context.MissionService.Win();
                }
            }
            
            return true;
        }
    }
}
