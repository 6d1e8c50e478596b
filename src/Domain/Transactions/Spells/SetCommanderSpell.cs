/*
 * Adds the commander named by the spell's "CommanderCode" setting to the target entity supplied at
 * construction. The code is read each time the spell is processed, so a missing key throws at that
 * point. Otherwise success is always reported.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class SetCommanderSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly IEntityWithCommander _spellTarget;

        public SetCommanderSpell(SpellModel spellModel, IEntityWithCommander spellTarget)
        {
            _spellModel = spellModel;
            _spellTarget = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var commanderCode = _spellModel.Settings["CommanderCode"];
            _spellTarget.AddCommander(commanderCode);
            return true;
        }
    }
}
