/*
 * Advances the wave clock by a game delta time and queues a SpawnWaveTransactionStep1 for each
 * wave whose spawn time has passed.
 */
using Orx.Core.Domain.Messengers;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Waves
{
    public class AddTimeWaveServiceTransaction : BaseTransaction
    {
        private readonly float _gameDeltaTime;

        public AddTimeWaveServiceTransaction(float gameDeltaTime)
        {
            _gameDeltaTime = gameDeltaTime;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            context.WaveService.AddTime(_gameDeltaTime);

            var wavesToSpawn = context.WaveService.WavesToSpawn;
            var waveSpawnTimeFromStartSec = context.WaveService.WaveSpawnTimeFromStartSec;
            // The loop stops at the first wave not yet due, so it checks waves only from the
            // front. Due means strictly earlier than the clock. Example: clock at 30 s with waves
            // at 10, 25 and 40 releases the first two, and a wave at exactly 30 waits for a later
            // call.
            while (wavesToSpawn.Count > 0 && wavesToSpawn.Peek().SpawnTimeFromStartSec < waveSpawnTimeFromStartSec) {
                var wave = wavesToSpawn.Dequeue();
                transactionsQueue.Enqueue(new SpawnWaveTransactionStep1(wave));
            }

            return true;
        }
    }
}
