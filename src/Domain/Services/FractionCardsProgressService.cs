/*
 * Tracks unsealing and reveal of faction and neutral cards, and unseals random batches of sealed
 * first-tier cards for one faction. On load, the saved unsealed codes are merged with every
 * faction or neutral first-tier card that game data does not mark sealed, so those cards start
 * unsealed; on a first run they also start revealed. Random unsealing walks the rare-type order
 * from settings, wrapping to its start. It returns the updated index so the caller can continue
 * that order next time.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Extensions;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class FractionCardsProgressService : BaseUnsealCardProgressService<FractionCardsProgressSaveModel>, IFractionCardsProgressService
    {
        private readonly IGameDataManager _gameDataManager;

        protected override SaveModelCode SaveModelCode => SaveModelCode.FractionCardsProgressSaveModel;

        public FractionCardsProgressService(ILocalStorage localStorage, IGameDataManager gameDataManager)
            : base(localStorage, gameDataManager, PrepareData(LoadData(localStorage, SaveModelCode.FractionCardsProgressSaveModel), gameDataManager))
        {
            _gameDataManager = gameDataManager;
        }

        /// <summary>
        /// The index argument is the position in the rare-type order to start from. The result
        /// carries the unsealed codes and the index reached after the last step.
        /// </summary>
        public bool TryUnsealRandomFractionCards(string fractionCode, int amountToUnseal, int fractionIndexOfNextCardUnlockRareType, out UnsealFractionCardResult unsealFractionCardResult)
        {
            var unsealedCards = new HashSet<string>();
            var nextCardUnlockRareTypeIndex = fractionIndexOfNextCardUnlockRareType;
            var randomFractionCards = GetTier1FactionCardsToUnseal(fractionCode);

            if (randomFractionCards.Count > 0)
            {
                // The request is capped at the number of candidates. Example: asking for 5 when 3
                // sealed first-tier cards remain attempts only 3.
                if (amountToUnseal > randomFractionCards.Count)
                {
                    amountToUnseal = randomFractionCards.Count;
                }

                for (var i = 0; i < amountToUnseal; i++)
                {
                    CardModel randomFractionCard = null;

                    while (randomFractionCard == null)
                    {
                        var orderOfRareTypeUnlock = _gameDataManager.Settings.OrderOfRareTypeUnlock;
                        // Wraps the index. Example: with an order of four types, index 4 becomes
                        // 0.
                        if (nextCardUnlockRareTypeIndex >= orderOfRareTypeUnlock.Length)
                        {
                            nextCardUnlockRareTypeIndex = 0;
                        }
                        var rareTypeToUnseal = orderOfRareTypeUnlock[nextCardUnlockRareTypeIndex];
                        // The index advances even when no candidate of this rare type is left;
                        // that type is skipped and the loop tries the next one.
                        nextCardUnlockRareTypeIndex++;

                        randomFractionCard = randomFractionCards
                            .Where(x => x.CardRareType == rareTypeToUnseal && !unsealedCards.Contains(x.Code))
                            .OrderByRandom(RandomHelper.TrueRnd)
                            .FirstOrDefault();
                    }

                    // Saving is deferred and done once after the whole batch.
                    if (UnsealCard(randomFractionCard, false))
                    {
                        unsealedCards.Add(randomFractionCard.Code);
                    }
                }
            }

            unsealFractionCardResult = new UnsealFractionCardResult(unsealedCards, nextCardUnlockRareTypeIndex);

            // Reports true only when at least one card was unsealed in this call.
            if (unsealedCards.Count > 0)
            {
                SaveData();
                return true;
            }

            return false;
        }

        protected override FractionCardsProgressSaveModel CreateSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            return new FractionCardsProgressSaveModel(revealedCodes, unsealedCodes);
        }

        protected override bool CanUnseal(GameData.Models.CardModel cardModel)
        {
            // Adviser cards are excluded even when they belong to a faction, and the base
            // first-tier rule still applies.
            return cardModel.IsFactionOrNeutral() && cardModel.CardType != CardType.Adviser && base.CanUnseal(cardModel);
        }

        private HashSet<CardModel> GetTier1FactionCardsToUnseal(string fractionCode)
        {
            var card = new HashSet<CardModel>();
            foreach (var cardModel in _gameDataManager.Cards.Values)
            {
                if (cardModel.IsSealed)
                {
                    if (cardModel.FractionCode == fractionCode && cardModel.CardType != CardType.Adviser)
                    {
                        // Keeps only family heads: cards with no upgrade list, a single-entry
                        // list, or a code equal to the list's first entry.
                        if (cardModel.UpgradeList == null || cardModel.UpgradeList.Length == 1 || cardModel.Code == cardModel.UpgradeList[0])
                        {
                            // IsSealed reads the all-tier cache, so families that are already
                            // unsealed are left out.
                            if (IsSealed(cardModel.Code))
                            {
                                card.Add(cardModel);
                            }
                        }
                    }
                }
            }
            return card;
        }

        private static IUnsealProgressSaveModel PrepareData(FractionCardsProgressSaveModel saveModel, IGameDataManager gameDataManager)
        {
            var initialFactionTier1Cards = GetInitialFactionTier1Cards(gameDataManager);
            if (saveModel != null)
            {
                // The union keeps every saved unsealed code and adds default-unsealed cards not
                // yet in the save, while saved reveals stay unchanged.
                initialFactionTier1Cards.UnionWith(saveModel.UnsealedCodes);
                return new FractionCardsProgressSaveModel(saveModel.RevealedCodes, initialFactionTier1Cards);
            }
            // On a first run the default cards are also marked revealed. A separate copy is used
            // so the revealed and unsealed sets can change independently.
            return new FractionCardsProgressSaveModel(new HashSet<string>(initialFactionTier1Cards), initialFactionTier1Cards);
        }

        private static HashSet<string> GetInitialFactionTier1Cards(IGameDataManager gameDataManager)
        {
            var sealedCardCodes = GetInitialTier1SealedCardCodes(gameDataManager);
            var initialFactionTier1Cards = GlobalScope.GameDataManager.Cards.Values
                .Where(x => x.IsFactionOrNeutral())
                .Where(x => x.IsFirstTier())
                .Where(x => !sealedCardCodes.Contains(x.Code))
                .Select(x => x.Code);

            return new HashSet<string>(initialFactionTier1Cards);
        }

        private static HashSet<string> GetInitialTier1SealedCardCodes(IGameDataManager gameDataManager)
        {
            var sealedCardCodes = new HashSet<string>();
            foreach (var cardModel in gameDataManager.Cards.Values)
            {
                if (cardModel.IsSealed)
                {
                    // A sealed card at any tier marks its whole family, because its first-tier
                    // code is what gets collected.
                    sealedCardCodes.Add(cardModel.GetFirstTierCardCode());
                }
            }
            return sealedCardCodes;
        }
    }
}
