/*
 * Base class for spells that change a limited number of cards picked at random from the candidates
 * a subclass supplies. The constructor reads "CardsCount". TryProcessInner asks GetCardsToModify
 * for candidates, shuffles them with OrderByRandom, then passes the first min(CardsCount,
 * candidates) cards to ModifyCard. GetCardsInHandOfType is a shared filter that subclasses can
 * build their candidate lists on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;

namespace Orx.Core.Domain.Transactions.Spells
{
    public abstract class BaseModifyHandCardSpell : BaseTransaction
    {
        private readonly int _cardsCount;

        protected BaseModifyHandCardSpell(SpellModel spellModel)
        {
            _cardsCount = int.Parse(spellModel.Settings["CardsCount"]);
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            // ToArray materialises the shuffled sequence once. The length check and the indexed
            // loop therefore see one fixed order, and the lazy candidate query is not run again
            // while ModifyCard changes cards.
            var cardsToModify =
                GetCardsToModify(context.MissionDataManager).OrderByRandom(RandomHelper.TrueRnd).ToArray();

            // With no candidates the spell still succeeds, without touching any card.
            if (cardsToModify.Length == 0) return true;

            var numberOfCardsToModify = GetNumberOfCardsToModify(cardsToModify.Length);
            
            for (var i = 0; i < numberOfCardsToModify; i++)
            {
                ModifyCard(cardsToModify[i]);
            }
            
            return true;
        }

        protected IEnumerable<MissionCard> GetCardsInHandOfType(CardType cardType, IMissionDataManager missionDataManager)
        {
            var handCardsGuid = missionDataManager.HandCards;
            // The query is lazy and does no work until enumerated. It then scans every mission
            // card and keeps those whose key is in the hand list and whose card type matches.
            var iterator = missionDataManager.MissionCards.Where(x => handCardsGuid.Contains(x.Key))
                .Where(x => x.Value.CardData.CardType == cardType)
                .Select(x => x.Value);

            return iterator;
        }

        protected abstract IEnumerable<MissionCard> GetCardsToModify(IMissionDataManager missionDataManager);
        protected abstract void ModifyCard(MissionCard missionCard);

        /// <summary>
        /// Caps the request at the number of candidates. CardsCount 3 with 5 candidates gives 3,
        /// and with 2 candidates gives 2. A zero or negative CardsCount is returned as is, so the
        /// loop changes no cards.
        /// </summary>
        private int GetNumberOfCardsToModify(int numberOfSuitableCardsInHand)
        {
            if (_cardsCount <= numberOfSuitableCardsInHand) return _cardsCount;

            return numberOfSuitableCardsInHand;
        }
    }
}
