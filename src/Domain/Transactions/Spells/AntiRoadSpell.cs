/*
 * Removes cards that carry a road from the player's cards and turns them into extra gold capacity.
 * GetCardsToDelete gathers the cards and works out the capacity. AppliedToAllPlayerCards decides
 * whether the deck and discard pile are searched as well as the hand. TryProcessInner steals each
 * chosen card, then adds a world perk that raises BankCapacity by the computed amount. Both
 * helpers are public and static and take the spell model and mission data directly, so they can be
 * called without an instance.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AntiRoadSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AntiRoadSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        /// <summary>
        /// A HashSet means a guid found in more than one pile counts once. The out value is that
        /// count times "GoldCapacityPerExhaustedRoadCard", so 4 road cards at 5 each give 20.
        /// </summary>
        public static HashSet<Guid> GetCardsToDelete(SpellModel spellModel, IMissionDataManager missionDataManager,
            bool cardPlayed, out int goldCapacityToAdd)
        {
            var goldCapacityPerExhaustedRoadCard = int.Parse(spellModel.Settings["GoldCapacityPerExhaustedRoadCard"]);
            var cardToDeleteGuids = new HashSet<Guid>();

            var appliedToAllPlayerCards = AppliedToAllPlayerCards(spellModel, missionDataManager);

            for (var i = 0; i < missionDataManager.HandCards.Count; i++)
            {
                // When cardPlayed is true and the spell applies to the hand only, the last hand
                // card is skipped. Once the all-cards threshold is met, that last card is checked
                // like any other.
                if (cardPlayed && !appliedToAllPlayerCards && i == missionDataManager.HandCards.Count - 1)
                    continue;
                var handCardGuid = missionDataManager.HandCards[i];
                if (CardPlayHelper.CardHasRoad(handCardGuid, missionDataManager))
                    cardToDeleteGuids.Add(handCardGuid);
            }

            if (appliedToAllPlayerCards)
            {
                foreach (var deckCardGuid in missionDataManager.DeckCards)
                    if (CardPlayHelper.CardHasRoad(deckCardGuid, missionDataManager))
                        cardToDeleteGuids.Add(deckCardGuid);
                foreach (var discardCardGuid in missionDataManager.DiscardedCards)
                    if (CardPlayHelper.CardHasRoad(discardCardGuid, missionDataManager))
                        cardToDeleteGuids.Add(discardCardGuid);
            }

            goldCapacityToAdd = cardToDeleteGuids.Count * goldCapacityPerExhaustedRoadCard;
            return cardToDeleteGuids;
        }

        /// <summary>
        /// Returns true when the number of map locations holding a road part reaches
        /// "RoadsOnMapToExhaustFromDeck". With a threshold of 3, three road locations extend the
        /// spell to all piles, while two keep it to the hand.
        /// </summary>
        public static bool AppliedToAllPlayerCards(SpellModel spellModel, IMissionDataManager missionDataManager)
        {
            var roadsOnMapToExhaustFromDeck = int.Parse(spellModel.Settings["RoadsOnMapToExhaustFromDeck"]);
            return missionDataManager.RoadParts.LocationsWithRoadPart.Count >= roadsOnMapToExhaustFromDeck;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            // cardPlayed is passed as true, so in the hand-only case the last hand card is left
            // alone.
            var cardsToDelete = GetCardsToDelete(_spellModel, context.MissionDataManager, true,
                out var goldCapacityToAdd);

            foreach (var cardGuid in cardsToDelete)
                context.PlayerDeckService.StealCard(cardGuid);

            // The perk is added even when no cards were found, in which case its amount is 0.
            AddWorldPerk(context, goldCapacityToAdd);

            return true;
        }

        private void AddWorldPerk(IContext context, int goldCapacityToAdd)
        {
            var perkTemplateModel = context.GameDataManager.PerkTemplates.GetItem("AddGoldCapacity");
            var perk = new Perk(perkTemplateModel, AttributeEnum.BankCapacity, goldCapacityToAdd, null);
            context.MissionDataManager.World.AddPerk(perk);
        }
    }
}
