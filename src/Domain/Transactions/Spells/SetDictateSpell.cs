/*
 * Adds the dictate named in the spell settings to the target entity given at construction, and
 * always reports success once the dictate is added.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class SetDictateSpell : BaseTransaction
    {
        /// <summary>
        /// Public, so the same settings key can be reached outside this class.
        /// </summary>
        public const string DictateCodeSettingsKey = "DictateCode";
        private readonly SpellModel _spellModel;
        private readonly IEntityWithDictate _entityWithDictate;

        public SetDictateSpell(SpellModel spellModel, IEntityWithDictate spellTarget)
        {
            _spellModel = spellModel;
            _entityWithDictate = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, 
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var dictateCode = _spellModel.Settings[DictateCodeSettingsKey];
            _entityWithDictate.AddDictate(dictateCode);
            return true;
        }
    }
}
