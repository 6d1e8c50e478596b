/*
 * Reads an integer percentage from the spell's "PercentageToAdd" setting and passes it to the wave
 * service as an extra multiplier on the next wave's count. The transaction reports success
 * whenever parsing succeeds.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    internal class AddNextWaveCountMultiplierSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AddNextWaveCountMultiplierSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // A non-numeric setting makes int.Parse throw before the wave service is called, so a
            // bad value changes nothing.
            var percentageToAdd = int.Parse(_spellModel.Settings["PercentageToAdd"]);
            context.WaveService.AddNextWaveCountMultiplier(percentageToAdd);
            return true;
        }
    }
}
