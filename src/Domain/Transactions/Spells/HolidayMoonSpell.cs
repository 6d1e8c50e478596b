/*
 * Gives each boreal unit known to the warrior service the number of souls set by the spell's
 * "SoulsCount" setting. The count is parsed once per processing and applied the same way to every
 * unit. With no boreal units nothing changes, and processing still succeeds.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class HolidayMoonSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public HolidayMoonSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var soulsToCollect = int.Parse(_spellModel.Settings["SoulsCount"]);
            foreach (var borealUnitKeyValuePair in context.WarriorService.BorealUnits)
            {
                var borealUnit = borealUnitKeyValuePair.Value;
                borealUnit.CollectSouls(soulsToCollect);
            }
            return true;
        }
    }
}
