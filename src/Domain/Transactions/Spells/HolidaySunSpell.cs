/*
 * Restores every boreal unit held by the warrior service, using no settings. An empty collection
 * leaves nothing changed, and processing always succeeds.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class HolidaySunSpell : BaseTransaction
    {
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            foreach (var borealUnitKeyValuePair in context.WarriorService.BorealUnits)
            {
                var borealUnit = borealUnitKeyValuePair.Value;
                borealUnit.Restore();
            }
            return true;
        }
    }
}
