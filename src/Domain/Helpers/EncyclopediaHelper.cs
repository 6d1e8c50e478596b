/*
 * Builds card lists for encyclopedia views from the game data and checks whether a card is still
 * sealed according to its progress service. The public getters differ only in the Orx flag,
 * fraction code and type filter they pass to GetCards, which applies every filter in one pass over
 * GameDataManager's cards. CardIsSealed routes a card to the progress service for its kind, and
 * TryGetSealedFractionCardsWithOutAdvisers combines the two.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers
{
    public static class EncyclopediaHelper
    {
        public static CardModel[] GetAllFractionCards(string fractionCode, HashSet<CardSuperType> filters, bool excludeTiers = false)
        {
            // A null filters set means no type filter here.
            return GetCards(false, filters, GameDataManager.Instance, fractionCode, excludeTiers);
        }
        
        public static CardModel[] GetAllNeutralCards(HashSet<CardSuperType> filters, bool excludeTiers = false)
        {
            if (filters == null)
            {
                // Unlike the other getters, this one defaults a null filter to tiles and spells.
                filters = new HashSet<CardSuperType> {CardSuperType.Tile, CardSuperType.Spell};
            }
            return GetCards(false, filters, GameDataManager.Instance, null, excludeTiers);
        }
        
        public static CardModel[] GetAllOrxCards(HashSet<CardSuperType> filters, bool excludeTiers = false)
        {
            // The fraction code is null, so only Orx cards with no fraction code are returned.
            return GetCards(true, filters, GameDataManager.Instance, null, excludeTiers);
        }
        
        public static CardModel[] GetAllArtifacts()
        {
            HashSet<CardSuperType> filterType = new HashSet<CardSuperType>(){CardSuperType.Artifact};
            return GetCards(false, filterType, GameDataManager.Instance);
        }
        
        public static bool TryGetSealedFractionCardsWithOutAdvisers(string fractionCode, IFractionCardsProgressService fractionCardsProgressService, out CardModel[] cards)
        {
            HashSet<CardSuperType> filterType = new HashSet<CardSuperType>{CardSuperType.Spell, CardSuperType.Tile};
            // Only base-tier spell and tile cards are checked. GetCards already drops Orx cards,
            // so for any card that is not an Artifact or an Adviser only the fraction service is
            // queried, and the other services are passed as null.
            cards = GetAllFractionCards(fractionCode, filterType, true)
                .Where(x => CardIsSealed(x, null, null, fractionCardsProgressService, null)).ToArray();

            return cards.Any();
        }

        /// <summary>
        /// The caller must supply the service for the kind of card it passes: artifacts and
        /// advisers are routed by card type, and all other cards by their Orx flag.
        /// </summary>
        public static bool CardIsSealed(CardModel model, IArtifactCardsProgressService artifactCardsProgressService,
            IOrxCardsProgressService orxCardsProgressService, IFractionCardsProgressService fractionCardsProgressService, IAdviserCardsProgressService adviserCardsProgressService)
        {
            switch (model.CardType)
            {
                case CardType.Artifact:
                    return artifactCardsProgressService.IsSealed(model.Code);
                case CardType.Adviser:
                    return adviserCardsProgressService.IsSealed(model.Code);
                default:
                {
                    return model.IsOrxCard ? orxCardsProgressService.IsSealed(model.Code) : fractionCardsProgressService.IsSealed(model.Code);
                }
            }
        }

        static CardModel[] GetCards(bool getOrxCards, HashSet<CardSuperType> filterType, IGameDataManager gameDataManager, string fractionCode = null, bool excludeTiers = false, bool addCardsExcludedFromEncyclopedia = false)
        {
            // A set, so the output holds each model at most once.
            HashSet<CardModel> cardModels = new HashSet<CardModel>();

            IEnumerable<CardModel> filteredCards = gameDataManager.Cards.Values.Where(x => x.CardRareType != CardRareType.Curse)
                .Where(x => x.IsOrxCard == getOrxCards);

            foreach (CardModel card in filteredCards)
            {
                if (!addCardsExcludedFromEncyclopedia && card.ExcludeFromEncyclopedia)
                {
                    continue;
                }
                // An empty fraction code selects neutral cards, meaning those with no fraction;
                // otherwise the fraction must match exactly.
                if (string.IsNullOrEmpty(fractionCode) ? !string.IsNullOrEmpty(card.FractionCode) : card.FractionCode != fractionCode)
                {
                    continue;
                }
                if (filterType != null && !filterType.Contains(card.CardType.ToSuperType()))
                {
                    continue;
                }
                // Keeps only the first card of an upgrade chain, the one listed first in its own
                // UpgradeList; cards without an UpgradeList always pass.
                if (excludeTiers && card.UpgradeList != null && card.UpgradeList[0] != card.Code)
                {
                    continue;
                }

                cardModels.Add(card);
            }

            return cardModels.ToArray();
        }
    }
}
