/*
 * Shifts the wave clock by a signed whole number of seconds and notifies the messenger of any
 * non-zero change.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Transactions.Waves
{
    public class ChangeTimeWaveServiceTransaction : BaseTransaction
    {
        private readonly int _deltaTime;

        public ChangeTimeWaveServiceTransaction(int deltaTime)
        {
            _deltaTime = deltaTime;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // A positive delta goes through AddTimeWaveServiceTransaction so that waves it makes
            // due get spawned. A negative delta moves the clock back directly with no spawn check.
            // Zero does nothing and sends no message.
            if (_deltaTime > 0) {
                transactionsQueue.Enqueue(new AddTimeWaveServiceTransaction(_deltaTime));
            } else if (_deltaTime < 0) {
                context.WaveService.AddTime(_deltaTime);
            }

            if (_deltaTime != 0) {
                context.MissionMessenger.WaveSpawnTimeChanged(_deltaTime);
            }

            return true;
        }
    }
}
