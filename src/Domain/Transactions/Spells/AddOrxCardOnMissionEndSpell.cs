/*
 * Looks up the perk named by the spell's "PerkCode" setting in game data, wraps it in a new Perk
 * instance and attaches it to the mission world. The code runs no checks of its own and returns
 * true once the perk is added.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    internal class AddOrxCardOnMissionEndSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AddOrxCardOnMissionEndSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var perkCode = _spellModel.Settings["PerkCode"];
            var perkModel = context.GameDataManager.Perks.GetItem(perkCode);
            var perk = new Perk(perkModel);
            context.MissionDataManager.World.AddPerk(perk);
            return true;
        }
    }
}
