/*
 * Grants a mission perk that raises the resurrection chance by a flat amount that grows with the
 * campaign's current act. The starting percent, the per-act increase and the perk template code
 * are read from the settings at construction. A missing or non-integer value therefore throws when
 * the spell is created rather than when it runs.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class SoulHealerAscensionSpell : BaseTransaction
    {
        private readonly int _startResurrectChancePercent;
        private readonly int _increaseResurrectPercentPerAct;
        private readonly string _perkTemplateCode;

        public SoulHealerAscensionSpell(SpellModel spellModel)
        {
            _startResurrectChancePercent = int.Parse(spellModel.Settings["StartResurrectChancePercent"]);
            _increaseResurrectPercentPerAct = int.Parse(spellModel.Settings["IncreaseResurrectPercentPerAct"]);
            _perkTemplateCode = spellModel.Settings["PerkTemplate"];
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var perkTemplate = context.GameDataManager.PerkTemplates.GetItem(_perkTemplateCode);
            var currentActCode = context.CampaignService.Campaign.ActiveAct.ActCode;
            // ActCode is shifted by one before scaling. For example, a start of 10, an increase of
            // 5 and an ActCode of 1 give act 2 and an AddFlat of 20.
            var currentAct = currentActCode + 1;
            var attributeUpgradeModel = new AttributeUpgradeModel()
            {
                AttributeCode = AttributeEnum.ResurrectionChance,
                AddFlat = _startResurrectChancePercent + _increaseResurrectPercentPerAct * currentAct
            };
            // The perk reuses the template's code as its own.
            var perk = new Perk(perkTemplate.Code, perkTemplate, new[] { attributeUpgradeModel });
            context.PerkService.AddMissionPerk(perk);
            return true;
        }
    }
}
