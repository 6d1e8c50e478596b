/*
 * Deferred wave spawn: it spawns the wave only after every orc card transaction started for it by
 * SpawnWaveTransactionStep1 has finished.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Cards;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Transactions.Waves
{
    public class SpawnWaveTransactionStep2 : BaseTransaction
    {
        private readonly Wave _wave;
        private readonly List<PlayOrxCardTransaction> _playOrxCardTransactions;

        public SpawnWaveTransactionStep2(Wave wave, List<PlayOrxCardTransaction> playOrxCardTransactions)
        {
            _wave = wave;
            _playOrxCardTransactions = playOrxCardTransactions;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Returns false while any card transaction is unfinished.
            if (!_playOrxCardTransactions.All(x => x.IsFinished)) {
                return false;
            }

            context.WaveService.SpawnWave(_wave);
            return true;
        }
    }
}
