/*
 * Main tick consumer; besides speed and delta time, it receives the context and a transaction
 * queue.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using System.Collections.Generic;

namespace Orx.Core.Domain.Messengers
{
    public interface ITickConsumer : IEntity
    {
        void OnTick(float gameSpeed, float deltaTime, IContext context,
                    Queue<ITransaction> transactionsQueue);
    }
}
