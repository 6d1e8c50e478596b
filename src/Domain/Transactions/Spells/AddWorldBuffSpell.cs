/*
 * Resolves the buff template named by the "BuffCode" setting and adds a matching buff data object
 * to the mission world. The concrete class is chosen from the template's BuffType. Each buff class
 * is built from the code and the game data manager rather than from the template itself, so the
 * template is only used to pick the class.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AddWorldBuffSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AddWorldBuffSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var buffCode = _spellModel.Settings["BuffCode"];
            var template = context.GameDataManager.Buffs.GetItem(buffCode);

            // Only BuffingBuff and Insurance have their own classes. Every other BuffType,
            // including any value added to the enum later, falls through to PerkBuffData.
            switch (template.BuffType)
            {
                case BuffType.BuffingBuff:
                    context.MissionDataManager.World.AddBuff(new BuffingBuffData(buffCode, context.GameDataManager));
                    break;
                case BuffType.Insurance:
                    context.MissionDataManager.World.AddBuff(new InsuranceBuffData(buffCode, context.GameDataManager));
                    break;
                default:
                    context.MissionDataManager.World.AddBuff(new PerkBuffData(buffCode, context.GameDataManager));
                    break;
            }
            return true;
        }
    }
}
