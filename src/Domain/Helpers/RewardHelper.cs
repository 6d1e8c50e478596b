/*
 * Builds the card choices that campaign rewards offer, and checks ahead of time whether a
 * random-card reward can be filled. The main GetCardsToSelect branches on reward type. Fixed card
 * lists go to RandomHelper.GetCards. Random rewards are narrowed by faction through
 * GetAllowedFactionCodes and GetRewardSuitableCards, then by FilterCards, then drawn by weight in
 * GetRandomCard. Deck-editing rewards list the current campaign deck. RewardIsSuitable repeats the
 * faction and weight filtering without drawing, and campaign state such as used, selected and
 * unique artifact codes lowers or removes candidates. GetCardBackImageCode picks the back image
 * shown for an offered reward.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.Helpers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

#endregion

namespace Orx.Core.Domain.Helpers
{
    /// <summary>
    /// Stateless helpers: all campaign, mission and game data comes in through the service
    /// parameters, so results depend only on the arguments and on RandomHelper.TrueRnd.
    /// </summary>
    public static class RewardHelper
    {
        #region Public Methods

        /// <summary>
        /// Predicts whether an AddRandomCard reward has enough candidates, using the same faction
        /// filter and FilterCards pass as the drawing path but without picking any card. For
        /// example, with cardMinCount 3 and two cards left after filtering, it returns false.
        /// </summary>
        public static bool RewardIsSuitable(
            RewardModel rewardModel,
            IEnumerable<CardModel> availableCampaignCards,
            ICampaignService campaignService,
            int cardMinCount = 1)
        {
            // Only AddRandomCard is checked; every other reward type is reported as suitable
            // without looking at cards.
            switch (rewardModel.RewardTypeCode)
            {
                case RewardTypeCode.AddRandomCard:
                    break;
                default:
                    return true;
            }

            var isArtifactReward = IsArtifactReward(rewardModel);
            var allowedFactionCodes = GetAllowedFactionCodes(
                rewardModel,
                campaignService.Campaign.FractionCode);

            // No exclusion list is passed, so cards already used in other rewards still count as
            // available here.
            var availableCards = GetRewardSuitableCards(
                campaignService,
                availableCampaignCards,
                allowedFactionCodes,
                campaignService.Campaign.FractionCode,
                isArtifactReward);

            // prepare reward card rate
            var cardRareTypeWeights = RandomHelper.CombineWeights(
                rewardModel.RareTypes,
                campaignService.Campaign.RewardRareTypesIncrement);

            // Super type and tier weights always include the campaign increments here, while
            // GetCardsToSelect adds them only when addCampaignRewardIncrements is set.
            var cardSuperTypeWeights = RandomHelper.CombineWeights(
                rewardModel.CardSuperTypes,
                campaignService.Campaign.RewardCardSuperTypesIncrement);

            var tierWeights = RandomHelper.CombineWeights(
                rewardModel.Tiers,
                campaignService.Campaign.RewardTiersIncrement);

            // Need Filter cards to check availability correctly
            availableCards = FilterCards(availableCards, cardRareTypeWeights, cardSuperTypeWeights, tierWeights, rewardModel.RewardCardTag);

            // FilterCards has removed cards whose tag, rarity, super type or tier has no positive
            // weight, so this counts only cards a draw could actually return.
            return availableCards.Length >= cardMinCount;
        }

        /// <summary>
        /// Convenience overload that takes the reward type and the increments flag from the model
        /// itself. When onlyPermanentCards is set, the filter runs after drawing, so the result can
        /// hold fewer cards than requested.
        /// </summary>
        public static SelectableCard[] GetCardsToSelect(
            RewardModel rewardModel,
            IMissionDataManager missionDataManager,
            ICampaignService campaignService,
            IGameDataManager gameDataManager,
            List<string> usedCardCodes = null,
            int? cardCount = null,
            bool ignoreUpgradeListAndDuplicateFilter = false,
            bool exceptUsedCards = false,
            bool onlyPermanentCards = false)
        {
            var cards = GetCardsToSelect(
                rewardModel.RewardTypeCode,
                rewardModel,
                missionDataManager,
                campaignService,
                gameDataManager,
                usedCardCodes,
                cardCount,
                ignoreUpgradeListAndDuplicateFilter,
                exceptUsedCards,
                rewardModel.AddCampaignRewardIncrements);
            // A permanent card is one with no use limit.
            return onlyPermanentCards ? cards.Where(x => gameDataManager.Cards.GetItem(x.CardCode).UseCount == null).ToArray() : cards;
        }

        /// <summary>
        /// Takes the reward type separately from the model, so a caller can request the selection
        /// of one type while passing another reward's weights. Returns an empty array rather than
        /// throwing when a random pool is exhausted.
        /// </summary>
        public static SelectableCard[] GetCardsToSelect(
            RewardTypeCode rewardTypeCode,
            RewardModel rewardModel,
            IMissionDataManager missionDataManager,
            ICampaignService campaignService,
            IGameDataManager gameDataManager,
            List<string> usedCardCodes = null,
            int? cardCount = null,
            bool ignoreUpgradeListAndDuplicateFilter = false,
            bool exceptUsedCards = false,
            bool addCampaignRewardIncrements = false)
        {
            var campaignAvailableCardCodes = campaignService.Campaign.AvailableCampaignCards;

            // Count precedence is the explicit cardCount, then the model's RewardAddCardCount,
            // then 0. Anything below 1 falls back to 3. For example, cardCount null with a model
            // count of 0 gives 3, and cardCount -2 also gives 3.
            var cardCountToSelect = cardCount ?? rewardModel?.RewardAddCardCount ?? 0;
            if (cardCountToSelect < 1)
            {
                cardCountToSelect = 3;
            }

            // Each supported type returns from its case. Types not listed fall through to the
            // exception at the end.
            switch (rewardTypeCode)
            {
                case RewardTypeCode.AddCard:
                    // Fixed reward: draws from the model's own card list, limited to codes the
                    // campaign makes available.
                    return RandomHelper
                        .GetCards(
                            RandomHelper.TrueRnd,
                            rewardModel.Cards,
                            cardCountToSelect,
                            campaignAvailableCardCodes,
                            ignoreUpgradeListAndDuplicateFilter)
                        .Select(x => new SelectableCard(x, SelectableCard.RecommendationState.Undefined))
                        .ToArray();

                case RewardTypeCode.AddRandomCard:
                    var isArtifactReward = IsArtifactReward(rewardModel);
                    // Turns the campaign's available codes into card models, so the faction and
                    // artifact filters can read card data.
                    var campaignAvailableCards = campaignAvailableCardCodes
                        .Select(gameDataManager.Cards.GetItem);
                    var campaignFractionCode = campaignService.Campaign.FractionCode;

                    var allowedFactionCodes = GetAllowedFactionCodes(rewardModel, campaignFractionCode);
                    // The used-code list is passed as an exclusion only when exceptUsedCards is
                    // set; otherwise those cards stay in the pool and are only weighted down
                    // later.
                    var availableCards = GetRewardSuitableCards(
                        campaignService,
                        campaignAvailableCards,
                        allowedFactionCodes,
                        campaignFractionCode,
                        isArtifactReward,
                        exceptUsedCards ? usedCardCodes : null);

                    // Nothing matches the faction and artifact rules, so the error is logged and
                    // an empty choice is returned.
                    if (availableCards.Length < 1)
                    {
                        UnityConsole.LogError($"RewardHelper - GetCardsToSelect - AddRandomCard: No card for fraction {rewardModel?.CardFraction}");
                        return Array.Empty<SelectableCard>();
                    }

                    // Artifact rewards always drop used codes, whatever exceptUsedCards says. They
                    // also drop unique artifacts already added to the deck, so an artifact is not
                    // offered twice.
                    if (isArtifactReward)
                    {
                        if (usedCardCodes != null && usedCardCodes.Count > 0)
                        {
                            availableCards = availableCards.Where(x => !usedCardCodes.Contains(x.Code)).ToArray();
                        }

                        var campaignArtifactCardAddedToDeckCodes = campaignService.Campaign.UniqueArtifactCardCodes;
                        if (campaignArtifactCardAddedToDeckCodes != null && campaignArtifactCardAddedToDeckCodes.Count > 0)
                        {
                            availableCards = availableCards.Where(x => !campaignArtifactCardAddedToDeckCodes.Contains(x.Code)).ToArray();
                        }

                        // Separate check because the artifact exclusions above can empty a pool
                        // that passed the first check.
                        if (availableCards.Length < 1)
                        {
                            UnityConsole.LogError("RewardHelper - GetCardsToSelect - AddRandomCard: No more artifacts!");
                            return Array.Empty<SelectableCard>();
                        }
                    }

                    // Rarity weights always include the campaign increment, for artifact and
                    // non-artifact rewards alike.
                    var cardRareTypeWeights = RandomHelper.CombineWeights(
                        rewardModel?.RareTypes,
                        campaignService.Campaign.RewardRareTypesIncrement);

                    if (isArtifactReward)
                    {
                        // Artifacts are weighted by rarity only. Passing null super type and tier
                        // weights makes both FilterCards and the weighting skip those dimensions.
                        return GetRandomCard(
                            gameDataManager,
                            availableCards,
                            cardCountToSelect,
                            cardRareTypeWeights,
                            null,
                            null,
                            campaignService.Campaign.RewardUsedCardCodes,
                            campaignService.Campaign.RewardSelectedCardCodes,
                            usedCardCodes,
                            rewardModel?.RewardCardTag,
                            ignoreUpgradeListAndDuplicateFilter);
                    }

                    Dictionary<CardSuperType, int> cardSuperTypeWeights;
                    Dictionary<int, int> tierWeights;
                    // With the flag off, the model's raw dictionaries are used. If they are null
                    // or empty, the super type and tier filters and weight bonuses are skipped
                    // entirely.
                    if (addCampaignRewardIncrements)
                    {
                        cardSuperTypeWeights = RandomHelper.CombineWeights(
                            rewardModel?.CardSuperTypes,
                            campaignService.Campaign.RewardCardSuperTypesIncrement);
                        tierWeights = RandomHelper.CombineWeights(
                            rewardModel?.Tiers,
                            campaignService.Campaign.RewardTiersIncrement);
                    }
                    else
                    {
                        cardSuperTypeWeights = rewardModel?.CardSuperTypes;
                        tierWeights = rewardModel?.Tiers;
                    }

                    {
                        var randomCard = GetRandomCard(
                            gameDataManager,
                            availableCards,
                            cardCountToSelect,
                            cardRareTypeWeights,
                            cardSuperTypeWeights,
                            tierWeights,
                            campaignService.Campaign.RewardUsedCardCodes,
                            campaignService.Campaign.RewardSelectedCardCodes,
                            usedCardCodes,
                            rewardModel?.RewardCardTag,
                            ignoreUpgradeListAndDuplicateFilter);

                        // An empty draw is logged with corruption level and act for context, but
                        // the empty array is still returned to the caller.
                        if (randomCard.Length < 1)
                        {
                            UnityConsole.LogError($"RewardHelper - GetCardsToSelect - GetRandomCard: No cards for fraction {rewardModel?.CardFraction} " +
                                                  $"at Corr Level {campaignService.Campaign.CorruptionLevel}, Act {campaignService.Campaign.ActiveAct.ActCode}");
                        }

                        return randomCard;
                    }

                case RewardTypeCode.AddRandomOrxCard:
                    // Orx cards must match the next corruption tier. For example, corruption level
                    // 2 only offers tier 3 Orx cards.
                    var corruptionTier = campaignService.Campaign.CorruptionLevel + 1;
                    var availableOrxCards = campaignAvailableCardCodes
                        .Select(gameDataManager.Cards.GetItem)
                        .Where(x => !x.ExcludeFromRewards)
                        .Where(x => x.IsOrxCard)
                        .Where(x => x.Tier == corruptionTier)
                        .Where(x =>
                        {
                            // Used codes are excluded only when the caller asks for it and
                            // actually supplies a list.
                            if (!exceptUsedCards || usedCardCodes == null)
                            {
                                return true;
                            }

                            return !usedCardCodes.Contains(x.Code);
                        })
                        .ToArray();

                    if (availableOrxCards.Length < 1)
                    {
                        UnityConsole.LogError($"RewardHelper - GetCardsToSelect - AddRandomOrxCard: No cards for corruptionTier {corruptionTier}");
                        return Array.Empty<SelectableCard>();
                    }

                    // Orx rewards use their own rarity increment instead of the general one.
                    var cardOrxRareTypeWeights = RandomHelper.CombineWeights(
                        rewardModel?.RareTypes,
                        campaignService.Campaign.RewardOrxRareTypesIncrement);

                    {
                        // The Orx offer size is fixed at 2 and ignores cardCountToSelect.
                        var randomCard = GetRandomCard(
                            gameDataManager,
                            availableOrxCards,
                            2,
                            cardOrxRareTypeWeights,
                            null,
                            null,
                            campaignService.Campaign.RewardUsedCardCodes,
                            campaignService.Campaign.RewardSelectedCardCodes,
                            usedCardCodes,
                            rewardModel?.RewardCardTag,
                            ignoreUpgradeListAndDuplicateFilter);

                        if (randomCard.Length < 1)
                        {
                            UnityConsole.LogError($"RewardHelper - GetCardsToSelect - AddRandomOrxCard: No cards for corruptionTier {corruptionTier} " +
                                                  $"at Corr Level {campaignService.Campaign.CorruptionLevel}, Act {campaignService.Campaign.ActiveAct.ActCode}");
                            return Array.Empty<SelectableCard>();
                        }

                        return randomCard;
                    }

                // Duplicate and remove both offer every deck card except Orx cards and advisers.
                // Each entry carries the instance id, so two copies of one card are separate
                // choices.
                case RewardTypeCode.DuplicateCard:
                case RewardTypeCode.RemoveCard:
                    {
                        var cards = GetCampaignDeckCards(missionDataManager, campaignService, true);
                        return cards
                            .Select(x => new SelectableCard(x.Code, x.Id, SelectableCard.RecommendationState.Undefined))
                            .ToArray();
                    }

                // Only cards that have a next upgrade step are offered. The extra true argument is
                // passed only for upgrade choices.
                case RewardTypeCode.UpgradeCard:
                    {
                        var cards = GetCampaignDeckCards(missionDataManager, campaignService, true);
                        return cards
                            .Where(x => !string.IsNullOrEmpty(x.CardData.UpgradeNextCardCode))
                            .Select(x => new SelectableCard(x.Code, x.Id, SelectableCard.RecommendationState.Undefined, true))
                            .ToArray();
                    }

                // Only cards without an enchantment are offered, so an enchanted card cannot be
                // enchanted again.
                case RewardTypeCode.EnchantCard:
                    {
                        var cards = GetCampaignDeckCards(missionDataManager, campaignService, true);
                        return cards
                            .Where(x => x.EnchantCode == EnchantCode.Undefined)
                            .Select(x => new SelectableCard(x.Code, x.Id, SelectableCard.RecommendationState.Undefined))
                            .ToArray();
                    }
            }

            // Reached only for reward types without a case above.
            throw new ArgumentOutOfRangeException($"Reward type {rewardTypeCode} does not support card selection!");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Narrows campaign cards for random rewards. A card must be in an allowed faction, with
        /// null standing for factionless cards, which the HashSet can hold. A card from another
        /// faction is dropped if it is flagged ExcludeFromCrossFactionRewards. Artifact and
        /// non-artifact rewards draw from disjoint sets. Reward-excluded cards, Orx cards and any
        /// codes in cardCodesToExclude are always removed.
        /// </summary>
        private static CardModel[] GetRewardSuitableCards(
            ICampaignService campaignService,
            IEnumerable<CardModel> campaignAvailableCardModels,
            HashSet<string> allowedFactionCodes,
            string campaignFractionCode,
            bool isArtifactReward,
            ICollection<string> cardCodesToExclude = null)
        {
            return campaignAvailableCardModels
                .Where(x => allowedFactionCodes.Contains(x.FractionCode))
                .Where(x => x.FractionCode == campaignFractionCode || x.FractionCode == null || !x.ExcludeFromCrossFactionRewards)
                .Where(x =>
                {
                    if (!isArtifactReward)
                    {
                        return string.IsNullOrEmpty(x.ArtifactCode);
                    }

                    // An artifact reward keeps only artifact cards whose artifact the campaign
                    // does not already own.
                    return !string.IsNullOrEmpty(x.ArtifactCode) && !campaignService.Campaign.Artifacts.Contains(x.ArtifactCode);
                })
                .Where(x => !x.ExcludeFromRewards)
                .Where(x => !x.IsOrxCard)
                .Where(x => cardCodesToExclude == null || !cardCodesToExclude.Contains(x.Code))
                .ToArray();
        }

        /// <summary>
        /// Draws up to rewardAddCardCount codes by weight. Each card starts at
        /// RewardStartingCardWeight, gains its rarity, super type and tier bonuses, loses a penalty
        /// per earlier appearance, and is clamped to RewardMinWeight. For example, start 10 with
        /// rarity +5 and tier +2 gives 17; two appearances in other rewards at 3 each gives 11.
        /// </summary>
        private static SelectableCard[] GetRandomCard(
            IGameDataManager gameDataManager,
            CardModel[] availableCards,
            int rewardAddCardCount,
            Dictionary<CardRareType, int> cardRareTypeWeights,
            Dictionary<CardSuperType, int> cardSuperTypeWeights,
            Dictionary<int, int> cardTierWeights,
            IReadOnlyCollection<string> usedCardCodes,
            IReadOnlyCollection<string> selectedCardCodes,
            List<string> otherRewardsCardCodes,
            string cardTag,
            bool ignoreUpgradeListAndDuplicateFilter = false)
        {
            // Filtering first also guarantees the dictionary lookups below succeed, because only
            // cards whose keys have positive weight survive.
            availableCards = FilterCards(availableCards, cardRareTypeWeights, cardSuperTypeWeights, cardTierWeights, cardTag);
            if (availableCards.Length < 1)
            {
                return Array.Empty<SelectableCard>();
            }

            var combinedWeights = new Dictionary<string, int>();

            for (var index = 0; index < availableCards.Length; index++)
            {
                var cardModel = availableCards[index];
                var cardCode = cardModel.Code;
                var baseValue = gameDataManager.Settings.RewardStartingCardWeight;

                if (cardRareTypeWeights != null && cardRareTypeWeights.Count > 0)
                {
                    // Indexer lookup is safe only because FilterCards kept just the cards whose
                    // rarity is a key with positive weight.
                    baseValue += cardRareTypeWeights[cardModel.CardRareType];
                }

                if (cardSuperTypeWeights != null && cardSuperTypeWeights.Count > 0)
                {
                    baseValue += cardSuperTypeWeights[cardModel.CardType.ToSuperType()];
                }

                if (cardTierWeights != null && cardTierWeights.Count > 0)
                {
                    baseValue += cardTierWeights[cardModel.Tier];
                }

                // Reduce card weight for each time a card appears in rewards 
                if (otherRewardsCardCodes != null)
                {
                    // Counts every occurrence, so a code appearing twice in the other rewards'
                    // list is penalised twice.
                    var alreadyInOtherRewardsCount = otherRewardsCardCodes.Count(x => x == cardCode);
                    baseValue -= alreadyInOtherRewardsCount * gameDataManager.Settings.RewardReduceWeightPerUseInOtherReward;
                }

                // Reduce card weight for each time a card appears in any rewards (selected or skipped)
                if (usedCardCodes != null)
                {
                    var alreadyInOtherRewardsCount = usedCardCodes.Count(x => x == cardCode);
                    baseValue -= alreadyInOtherRewardsCount * gameDataManager.Settings.RewardReduceWeightPerUse;
                }

                // Further reduce card weight for a card that was already selected in any rewards
                if (selectedCardCodes != null)
                {
                    var alreadyInOtherRewardsCount = selectedCardCodes.Count(x => x == cardCode);
                    baseValue -= alreadyInOtherRewardsCount * gameDataManager.Settings.RewardReduceWeightPerSelect;
                }

                // Clamping keeps even heavily penalised cards drawable, as long as the minimum
                // setting is positive.
                var minWeight = gameDataManager.Settings.RewardMinWeight;
                if (baseValue < minWeight)
                {
                    baseValue = minWeight;
                }

                // Keys must be unique: Add throws ArgumentException if the same code appears twice
                // in availableCards.
                combinedWeights.Add(cardCode, baseValue);
            }

            var cardsToSelect = new List<string>(rewardAddCardCount);
            // Cards are drawn one at a time so the pool can be pruned after each pick, before the
            // next draw.
            for (var i = 0; i < rewardAddCardCount; i++)
            {
                // Asks RandomHelper for a single weighted entity and takes it.
                var cardCode = RandomHelper.GetEntities(RandomHelper.TrueRnd, combinedWeights, 1).First();
                cardsToSelect.Add(cardCode);

                // Remove upgraded cards before selecting another card
                if (!ignoreUpgradeListAndDuplicateFilter)
                {
                    // If the picked card has an upgrade list, every code in that list leaves the
                    // pool. Otherwise only the picked code is removed. With the ignore flag set
                    // nothing is removed, so the same card can be offered more than once.
                    var selectedCardUpgradeList = gameDataManager.Cards.GetItem(cardCode).UpgradeList;
                    if (selectedCardUpgradeList != null)
                    {
                        combinedWeights = combinedWeights
                            .Where(x => !selectedCardUpgradeList.Contains(x.Key))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                    else
                    {
                        combinedWeights.Remove(cardCode);
                    }
                }

                // Stops early when the pool is empty, so the result can be shorter than
                // rewardAddCardCount.
                if (combinedWeights.Count < 1)
                {
                    // Not enough card library to fulfil count
                    break;
                }
            }

            return cardsToSelect
                .Select(x => new SelectableCard(x, SelectableCard.RecommendationState.Undefined))
                .ToArray();
        }

        /// <summary>
        /// Applies each filter only when its input is present: a non-empty tag, or a non-null,
        /// non-empty weight dictionary. Only keys with weight above zero are allowed. For example,
        /// rarity weights of Common 5 and Rare 0 keep only Common cards.
        /// </summary>
        private static CardModel[] FilterCards(CardModel[] cards, Dictionary<CardRareType, int> cardRareTypeWeights, Dictionary<CardSuperType, int> cardSuperTypeWeights, Dictionary<int, int> cardTierWeights, string tag)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                cards = cards.Where(x => x.Tags != null && x.Tags.Contains(tag)).ToArray();
            }

            if (cardRareTypeWeights != null && cardRareTypeWeights.Count > 0)
            {
                var allowedCardRareTypes = cardRareTypeWeights.Where(x => x.Value > 0).Select(x => x.Key);
                cards = cards.Where(x => allowedCardRareTypes.Contains(x.CardRareType)).ToArray();
            }

            if (cardSuperTypeWeights != null && cardSuperTypeWeights.Count > 0)
            {
                var allowedCardSuperTypes = cardSuperTypeWeights.Where(x => x.Value > 0).Select(x => x.Key);
                cards = cards.Where(x => allowedCardSuperTypes.Contains(x.CardType.ToSuperType())).ToArray();
            }

            if (cardTierWeights != null && cardTierWeights.Count > 0)
            {
                var allowedCardTires = cardTierWeights.Where(x => x.Value > 0).Select(x => x.Key);
                cards = cards.Where(x => allowedCardTires.Contains(x.Tier)).ToArray();
            }

            return cards;
        }

        /// <summary>
        /// Picks the card back image for a reward. AnotherFaction rewards use the fixed UI image.
        /// Otherwise the first offered card decides, so CardsToSelect must not be empty, since
        /// First throws on an empty sequence.
        /// </summary>
        public static string GetCardBackImageCode(
            IReward reward,
            IGameDataManager gameDataManager)
        {
            string cardBackImageCode;
            var rewardModel = gameDataManager.Rewards.GetItem(reward.RewardCode);
            if (rewardModel.CardFraction == CardFractionCode.AnotherFaction)
            {
                cardBackImageCode = gameDataManager.UiSettings.AnotherFactionCardBackImage;
            }
            else
            {
                var cardModel = gameDataManager.Cards.GetItem(reward.CardsToSelect.First().CardCode);
                // Artifacts, Orx cards and factionless cards take their back from the card form
                // preset, because they have no faction of their own to supply one.
                if (cardModel.CardType == CardType.Artifact || cardModel.IsOrxCard || string.IsNullOrEmpty(cardModel.FractionCode))
                {
                    var cardFormModel = gameDataManager.CardFormPresets[cardModel.CardFormPresetCode];
                    cardBackImageCode = cardFormModel.CardBackImageCode;
                }
                else
                {
                    var fractionModel = gameDataManager.Fractions[cardModel.FractionCode];
                    cardBackImageCode = fractionModel.CardBackImageCode;
                }
            }

            return cardBackImageCode;
        }

        /// <summary>
        /// Maps the reward's faction setting to the faction codes a random card may have. A null
        /// model means the current campaign faction. Neutral and Artifact both map to null, so the
        /// artifact rewards are told apart later by IsArtifactReward. Values not handled here
        /// throw.
        /// </summary>
        private static HashSet<string> GetAllowedFactionCodes(RewardModel rewardModel, string campaignFractionCode)
        {
            var cardFraction = rewardModel?.CardFraction ?? CardFractionCode.CurrentCampaignFaction;
            var allowedFactionCodes = new HashSet<string>();
            switch (cardFraction)
            {
                case CardFractionCode.CurrentCampaignFaction:
                    allowedFactionCodes.Add(campaignFractionCode);
                    break;
                case CardFractionCode.Neutral:
                case CardFractionCode.Artifact:
                    allowedFactionCodes.Add(null);
                    break;
                case CardFractionCode.Medieval:
                    allowedFactionCodes.Add("medieval");
                    break;
                case CardFractionCode.Arabian:
                    allowedFactionCodes.Add("arabian");
                    break;
                case CardFractionCode.Asian:
                    allowedFactionCodes.Add("asian");
                    break;
                case CardFractionCode.Slav:
                    allowedFactionCodes.Add("slav");
                    break;
                case CardFractionCode.AnotherFaction:
                    // AnotherFaction allows every listed faction except the campaign's own. For
                    // example, an asian campaign allows medieval, arabian and slav.
                    if (campaignFractionCode != "medieval")
                    {
                        allowedFactionCodes.Add("medieval");
                    }

                    if (campaignFractionCode != "arabian")
                    {
                        allowedFactionCodes.Add("arabian");
                    }

                    if (campaignFractionCode != "asian")
                    {
                        allowedFactionCodes.Add("asian");
                    }

                    if (campaignFractionCode != "slav")
                    {
                        allowedFactionCodes.Add("slav");
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(cardFraction), cardFraction, null);
            }

            return allowedFactionCodes;
        }

        /// <summary>
        /// Uses the mission's live card set when a mission data manager is given, and otherwise the
        /// campaign's stored cards. Advisers are always left out; Orx cards are left out only on
        /// request.
        /// </summary>
        private static List<CampaignCard> GetCampaignDeckCards(
            IMissionDataManager missionDataManager,
            ICampaignService campaignService,
            bool excludeOrxCards = false)
        {
            var currentCampaignCards = missionDataManager != null
                ? missionDataManager.CurrentCampaignCards
                : campaignService.Campaign.Cards;

            var cards = currentCampaignCards
                .Select(x => x.Value)
                .Where(x => !excludeOrxCards || !x.CardData.IsOrxCard)
                .Where(x => x.CardData.CardType != CardType.Adviser)
                .ToList();

            return cards;
        }

        /// <summary>
        /// A null model yields false because the null-conditional comparison is false.
        /// </summary>
        private static bool IsArtifactReward(RewardModel rewardModel)
        {
            return rewardModel?.CardFraction == CardFractionCode.Artifact;
        }

        #endregion
    }
}
