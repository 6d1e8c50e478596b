/*
 * Gives the base hand-card spell its card selection and its per-card action: it selects rune cards
 * in hand that name a next upgrade card, and upgrades each of them.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class UpgradeRuneSpell: BaseModifyHandCardSpell
    {
        public UpgradeRuneSpell(SpellModel spellModel) : base(spellModel)
        {
        }

        protected override IEnumerable<MissionCard> GetCardsToModify(IMissionDataManager missionDataManager)
        {
            // Runes with a null or empty next upgrade code are left out, so runes at their last
            // upgrade are skipped. The query is deferred and is evaluated only when the base class
            // enumerates it.
            var cardsInHand = GetCardsInHandOfType(CardType.Rune, missionDataManager)
                .Where(x => !string.IsNullOrEmpty(x.CardData.UpgradeNextCardCode));

            return cardsInHand;
        }

        protected override void ModifyCard(MissionCard missionCard)
        {
            missionCard.Upgrade();
        }
    }
}
