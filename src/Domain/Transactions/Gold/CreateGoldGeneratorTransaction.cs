/*
 * Runs gold generator creation as a queued step, so it happens only when the queue reaches it.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Transactions.Gold
{
    /// <summary>
    /// Thin wrapper so gold generator creation runs in transaction order; alternative locations may
    /// be null.
    /// </summary>
    public class CreateGoldGeneratorTransaction : BaseTransaction
    {
        private readonly int _goldAmount;
        private readonly Point _location;
        private readonly Point[] _alternativeLocations;


        public CreateGoldGeneratorTransaction(int goldAmount, Point location, Point[] alternativeLocations = null)
        {
            _goldAmount = goldAmount;
            _location = location;
            _alternativeLocations = alternativeLocations;
        }

        /// <summary>
        /// Always returns true, so the queue never holds this step back.
        /// </summary>
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // The returned generator is not kept, unlike in SilverAbacusAddGoldTransaction; the
            // alternative locations are passed on as given, including null.
            context.GoldService.CreateGoldGenerator(_goldAmount, _location, _alternativeLocations);
            return true;
        }
    }
}
