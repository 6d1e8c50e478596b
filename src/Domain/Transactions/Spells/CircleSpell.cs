/*
 * Resolves the circle model named by "CircleCode" and the perk template that model refers to, then
 * has the target circle platform build the circle from both. The order of the lookups is fixed:
 * the template code is read from the circle model, so the circle model must be fetched first.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class CircleSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly CirclePlatform _circlePlatform;

        public CircleSpell(SpellModel spellModel, CirclePlatform circlePlatform)
        {
            _spellModel = spellModel;
            _circlePlatform = circlePlatform;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var circleCode = _spellModel.Settings["CircleCode"];
            var circleModel = context.GameDataManager.Circles.GetItem(circleCode);
            var perkTemplateModel = context.GameDataManager.PerkTemplates.GetItem(circleModel.PerkTemplateCode);

            _circlePlatform.CreateCircle(circleModel, perkTemplateModel);

            return true;
        }
    }
}
