/*
 * Adds a fixed amount of gold to the silver abacus gold generator. When no generator exists yet,
 * it creates one at Point.Center with that amount as its starting gold.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Transactions.Artifacts
{
    public class SilverAbacusAddGoldTransaction : BaseTransaction
    {
        private readonly int _goldToAdd;

        public SilverAbacusAddGoldTransaction(int goldToAdd)
        {
            _goldToAdd = goldToAdd;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var silverAbacusService = context.SilverAbacusService;
            // An existing generator keeps its state and only has its remaining gold raised. Either
            // way the step reports success.
            if (silverAbacusService.GoldGenerator != null)
            {
                silverAbacusService.GoldGenerator.AddGoldLeft(_goldToAdd);
            }
            else
            {
                silverAbacusService.GoldGenerator = context.GoldService.CreateGoldGenerator(_goldToAdd, Point.Center);
            }

            return true;
        }
    }
}
