/*
 * Asks the wonder service to create a wonder from a code and, when that succeeds, queues an alarm
 * transaction for it. A failed creation is still reported as success.
 */
using Orx.Core.Domain.Messengers;
using System.Collections.Generic;
using Orx.Core.Domain.Transactions.Alarms;

namespace Orx.Core.Domain.Transactions.Wonders
{
    public class SpawnWonderTransaction : BaseTransaction
    {
        private readonly string _wonderCode;

        public SpawnWonderTransaction(string wonderCode)
        {
            _wonderCode = wonderCode;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            if (context.WonderService.TryCreateWonder(_wonderCode, out var wonder)) {
                transactionsQueue.Enqueue(new WonderAlarmTransaction(wonder));
            }

            return true;
        }
    }
}
