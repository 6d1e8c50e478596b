/*
 * Base for queued transactions. TryProcess runs the subclass step and records its result in
 * IsFinished.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions
{
  public abstract class BaseTransaction : ITransaction
  {
    public bool IsFinished { get; private set; }
    public bool TryProcess(IContext context, ITransactionContext transactionContext, List<IMissionEventArgs> messagePack, Queue<ITransaction> transactionsQueue)
    {
      // IsFinished is overwritten on every attempt. The queue and outbox arguments are passed to
      // the inner method in the opposite order.
      IsFinished = TryProcessInner(context, transactionContext, transactionsQueue, messagePack);
      return IsFinished;
    }

    protected abstract bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox);

    protected BaseTransaction() { }
  }
  
}
