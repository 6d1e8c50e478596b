/*
 * Adds the perk named by "PerkCode" to the mission through the perk service. When the spell also
 * carries a non-empty "StatusCode", that code is registered as a static status with value 1.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AddWorldPerkSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AddWorldPerkSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var perkCode = _spellModel.Settings["PerkCode"];
            var perk = context.PerkService.GetPerk(perkCode);

            // TryGetValue leaves token null when the key is absent, so the check below skips the
            // optional status.
            _spellModel.Settings.TryGetValue("StatusCode", out var token);

            context.PerkService.AddMissionPerk(perk);

            if (!string.IsNullOrEmpty(token))
            {
                context.StatusObserver.AddStaticStatus(token, 1);
            }

            return true;
        }
    }
}
