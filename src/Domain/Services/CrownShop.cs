/*
 * Runs a shop of cards bought with crowns. It either rebuilds its offers from saved codes or
 * generates up to eight offers from the active act's crown reward codes. A purchase needs the
 * crown callback to agree, the offer to be unsold and the offer to belong to this shop; it then
 * marks both the offer and the bought set. GetSaveModel writes the offered codes, bought codes and
 * the free-corruption flag back for the next load.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.GameData;
using Orx.Core.Helpers;
using Orx.Core.SaveData;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class CrownShop
    {
        /// <summary>
        /// Called with an offer's crown price; a true result allows the purchase. The shop itself
        /// never deducts crowns.
        /// </summary>
        private readonly Func<int, bool> _hasCrowns;
        private const int MaxNumberOfCardsToOffer = 8;
        private readonly List<CrownShopCardToOffer> _offeredCards;
        private readonly HashSet<string> _boughtCardCodes;
        /// <summary>
        /// Set to true for a freshly generated shop, cleared by CorruptionChanged, and kept across
        /// saves.
        /// </summary>
        private bool _changeCorruptionIsFree;

        public IEnumerable<CrownShopCardToOffer> OfferedCards => _offeredCards;
        public bool ChangeCorruptionIsFree => _changeCorruptionIsFree;

        public CrownShop(IGameDataManager gameDataManager, CrownShopSaveModel crownShopSaveModel, Func<int, bool> hasCrowns) : this(hasCrowns)
        {
            if (crownShopSaveModel != null)
            {
                _changeCorruptionIsFree = crownShopSaveModel.ChangeCorruptionIsFree;
                _boughtCardCodes = new HashSet<string>(crownShopSaveModel.BoughtCardCodes);
                _offeredCards = new List<CrownShopCardToOffer>();

                foreach (var cardCode in crownShopSaveModel.OfferedCardCodes)
                {
                    var cardModel = gameDataManager.Cards.GetItem(cardCode);
                    // An offer is restored as already sold when its code appears in the saved
                    // bought list.
                    _offeredCards.Add(new CrownShopCardToOffer(cardModel, crownShopSaveModel.BoughtCardCodes.Contains(cardCode)));
                }
            }
        }

        public CrownShop(IGameDataManager gameDataManager, int campaignActiveActCode, CampaignService campaignService, Func<int, bool> hasCrowns) : this(hasCrowns)
        {
            _changeCorruptionIsFree = true;
            _boughtCardCodes = new HashSet<string>();
            _offeredCards = new List<CrownShopCardToOffer>();

            var crownRewardCodes = gameDataManager.Acts[campaignActiveActCode].CrownShopRewardCodes;
            if (crownRewardCodes != null)
            {
                // Extra codes are logged and then ignored; only the first eight are used.
                if (crownRewardCodes.Length > MaxNumberOfCardsToOffer)
                {
                    UnityConsole.LogError($"Too many crownShopRewardCodes in act model {campaignActiveActCode}. Maximum is {MaxNumberOfCardsToOffer}");
                }

                // Holds every tier code of cards already offered and is passed into each later
                // reward selection.
                var alreadyOfferedCardCodes = new List<string>();

                // Example: eleven reward codes give Min(11, 8) = 8 iterations, and three codes
                // give three.
                var numberOfCardsToOffer = Math.Min(crownRewardCodes.Length, MaxNumberOfCardsToOffer);
                for (var i = 0; i < numberOfCardsToOffer; i++)
                {
                    var rewardCode = crownRewardCodes[i];
                    var rewardModel = gameDataManager.Rewards.GetItem(rewardCode);

                    // Asks for one card per reward. A reward that yields none is skipped, so the
                    // shop can offer fewer cards than it has reward codes.
                    var card = RewardHelper.GetCardsToSelect(rewardModel, null, campaignService, gameDataManager, alreadyOfferedCardCodes, 1, false, true).FirstOrDefault();
                    if (card != null)
                    {
                        var cardModel = gameDataManager.Cards.GetItem(card.CardCode);

                        // Adding the whole upgrade list, rather than just the picked code, records
                        // every tier of that card family.
                        if (cardModel.UpgradeList != null)
                        {
                            alreadyOfferedCardCodes.AddRange(cardModel.UpgradeList);
                        }
                        else
                        {
                            alreadyOfferedCardCodes.Add(cardModel.Code);
                        }

                        _offeredCards.Add(new CrownShopCardToOffer(cardModel, false));
                    }
                }
            }
        }

        /// <summary>
        /// Shared by both public constructors, so the crown callback is always stored.
        /// </summary>
        private CrownShop(Func<int, bool> hasCrowns)
        {
            _hasCrowns = hasCrowns;
        }

        public bool TryBuyCard(CrownShopCardToOffer offer)
        {
            if (CanBuy(offer))
            {
                // The bought set stores the card code, which is what the save model persists.
                _boughtCardCodes.Add(offer.CardModel.Code);
                offer.Sold();
                return true;
            }
            return false;
        }

        private bool CanBuy(CrownShopCardToOffer offer)
        {
            // The Id check rejects offers that are not in this shop's list.
            return !offer.IsSold && _hasCrowns(offer.CrownPrice) && _offeredCards.Any(x => x.Id == offer.Id);
        }

        public void CorruptionChanged()
        {
            _changeCorruptionIsFree = false;
        }

        public ISaveModel GetSaveModel()
        {
            // Offer order is kept, so a reloaded shop lists its cards in the same order.
            var offeredCardCodes = _offeredCards.Select(x => x.CardModel.Code).ToList();
            return new CrownShopSaveModel(offeredCardCodes, _boughtCardCodes.ToList(), _changeCorruptionIsFree);
        }
    }
}
