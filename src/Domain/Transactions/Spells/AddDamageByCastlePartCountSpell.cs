/*
 * Spell transaction that adds a mission-wide Damage perk whose size grows with the number of parts
 * in the targeted castle.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Orx.Core.Domain.Transactions.Spells
{
    internal class AddDamageByCastlePartCountSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Castle _spellTarget;

        public AddDamageByCastlePartCountSpell(SpellModel spellModel, Castle spellTarget)
        {
            _spellModel = spellModel;
            _spellTarget = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Parsed with the invariant culture so "1.5" reads the same on every locale.
            var damageMultiplier = float.Parse(_spellModel.Settings["DamageMultiplier"], CultureInfo.InvariantCulture);
            // Rounded up: 5 castle parts × 1.5 = 7.5 becomes 8. A castle with 0 parts gives 0.
            var damageToAdd = (int)Math.Ceiling(_spellTarget.CastleParts.Count * damageMultiplier);

            // The template comes from the static GameDataManager.Instance, not from
            // context.GameDataManager as in the other transactions.
            var perkTemplateModel = GameDataManager.Instance.PerkTemplates.GetItem("AddDamageByCastlePartCount");
            var perk = new Perk(perkTemplateModel, AttributeEnum.Damage, damageToAdd, null);
            context.PerkService.AddMissionPerk(perk);
            return true;
        }
    }
}
