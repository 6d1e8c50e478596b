/*
 * Speeds up the next wave. It then adds the "PriceModifier" setting as an until-dawn price
 * modifier to every mission card whose type maps to the Spell super type. This covers all mission
 * cards, not only those in the hand.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Messengers;
using Orx.Core.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class DuskBringer : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public DuskBringer(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            // The setting is parsed before the wave is sped up, so a bad value throws before
            // anything changes.
            var priceModifier = int.Parse(_spellModel.Settings["PriceModifier"]);

            context.WaveService.SpeedUpNextWave();

            var cards = context.MissionDataManager.MissionCards;

            var spellCards =
                cards.Values.Where(x => x.CardData.CardType.ToSuperType() == CardSuperType.Spell);

            foreach (var spellCard in spellCards)
            {
                spellCard.AddPriceModifierOnUntilDawn(priceModifier);
            }

            return true;
        }
    }
}
