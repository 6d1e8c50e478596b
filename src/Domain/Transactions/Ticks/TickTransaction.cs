/*
 * Carries one tick's game speed and delta time, captured at construction, to a tick consumer. It
 * passes along the context and the transaction queue so the consumer can enqueue further
 * transactions.
 */
using Orx.Core.Domain.Messengers;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Ticks
{
    public class TickTransaction : BaseTransaction
    {
        private readonly float _gameSpeed;
        private readonly float _deltaTime;
        private readonly ITickConsumer _tickConsumer;

        public TickTransaction(float gameSpeed, float deltaTime, ITickConsumer tickConsumer)
        {
            _gameSpeed = gameSpeed;
            _deltaTime = deltaTime;
            _tickConsumer = tickConsumer;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Always reports success, whatever OnTick does.
            _tickConsumer.OnTick(_gameSpeed, _deltaTime, context, transactionsQueue);

            return true;
        }
    }
}
