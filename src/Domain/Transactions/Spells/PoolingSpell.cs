/*
 * Queues one gold generator at each camp in the mission and one at each boreal camp from the
 * warrior service. Regular camps pay "GoldPerUnit" times their unit count, while boreal camps pay
 * a flat "GoldPerUnit" each.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class PoolingSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public PoolingSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var goldPerUnit = int.Parse(_spellModel.Settings["GoldPerUnit"]);

            foreach (var campsKeyValue in context.MissionDataManager.Camps)
            {
                // For example, with GoldPerUnit 2 a camp of 3 units gets 6, and an empty camp
                // still gets a generator worth 0.
                transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(goldPerUnit * campsKeyValue.Value.Units.Count, campsKeyValue.Value.Location));
            }

            foreach (var borealCampKeyValuePair in context.WarriorService.BorealCamps)
            {
                // For boreal camps the unit count plays no part.
                transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(goldPerUnit, borealCampKeyValuePair.Value.Location));
            }
            
            return true;
        }
    }
}
