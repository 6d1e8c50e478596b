/*
 * Builds a shop whose products unlock campaign rewards for corruption, either from the active
 * node's shop data or from a saved state. Each reward is wrapped in an enchant product or a
 * default product according to its reward type. Buy unlocks a product and charges its price.
 * EventFinish later applies the reward once any needed card choice exists. GenerateEnchant keeps a
 * per-shop locked set, so successive enchant products get different enchants until the pool runs
 * low and resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain
{
    public class UnlockableShop
    {
        /// <summary>
        /// Number of enchants offered per enchant product. GenerateEnchant throws unless the pool
        /// holds more codes than this.
        /// </summary>
        private const int EnchantCountPerProduct = 1;

        private readonly CampaignService _campaignService;

        /// <summary>
        /// Enchants already handed out by this shop instance. GenerateEnchant skips them and clears
        /// the set when its candidate list is nearly exhausted.
        /// </summary>
        private HashSet<EnchantCode> _lockedGenerationEnchant = new HashSet<EnchantCode>();

        public int Id { get; }

        public UnlockableShopNodeModel ShopModel { get; }

        public Dictionary<Guid, IUnlockableProduct> Products { get; }

        internal UnlockableShop(UnlockableShopSaveModel shopSave, IGameDataManager gameDataManager, CampaignService campaignService)
            : this(shopSave.Id, campaignService)
        {
            ShopModel = gameDataManager.UnlockableShopNodes.GetItem(shopSave.ShopCode);
            var productCount = shopSave.Products.Length;
            Products = new Dictionary<Guid, IUnlockableProduct>(productCount);
            for (var i = 0; i < productCount; i++)
            {
                // Model and save entries are paired by index. The saved product order must
                // therefore match ShopModel.Products, and the model must list at least as many
                // products as the save.
                var productModel = ShopModel.Products[i];
                var productSave = shopSave.Products[i];
                switch (productModel.Reward.RewardTypeCode)
                {
                    case RewardTypeCode.EnchantCard:
                        Products.Add(productSave.Id, new EnchantUnlockableProduct(productSave, productModel, campaignService.Campaign.CorruptionValue, campaignService, gameDataManager));
                        break;
                    case RewardTypeCode.AddCard:
                    case RewardTypeCode.AddRandomCard:
                    case RewardTypeCode.DuplicateCard:
                    case RewardTypeCode.RemoveCard:
                    case RewardTypeCode.UpgradeCard:
                        Products.Add(productSave.Id, new DefaultUnlockableProduct(productSave, productModel, campaignService.Campaign.CorruptionValue, campaignService, gameDataManager));
                        break;
                    default:
                        throw new NotSupportedException($"Not supported reward type {productModel.Reward.RewardTypeCode}");
                }
            }
        }

        internal UnlockableShop(IGameDataManager gameDataManager, CampaignService campaignService)
            : this(campaignService.Campaign.ActiveNode.Id, campaignService)
        {
            var node = campaignService.Campaign.ActiveNode;
            ShopModel = gameDataManager.UnlockableShopNodes.GetItem(node.NodeCode);
            var productCount = ShopModel.Products.Length;
            Products = new Dictionary<Guid, IUnlockableProduct>();
            // Rewards are created in the same order as ShopModel.Products, so rewards[i] belongs
            // to product i. _campaignService is already set here by the chained constructor.
            var rewards = RewardFactory.CreateRewards(ShopModel.Products.Select(x => x.RewardCode).ToArray(), gameDataManager, _campaignService);
            for (var i = 0; i < productCount; i++)
            {
                IUnlockableProduct product;
                var shopProductModel = ShopModel.Products[i];
                switch (shopProductModel.Reward.RewardTypeCode)
                {
                    case RewardTypeCode.EnchantCard:
                        // Each enchant product calls GenerateEnchant separately, so the locked set
                        // spreads different enchants across the shop's products.
                        product = new EnchantUnlockableProduct(rewards[i], GenerateEnchant(EnchantCountPerProduct), shopProductModel, campaignService.Campaign.CorruptionValue, gameDataManager);
                        break;
                    case RewardTypeCode.AddCard:
                    case RewardTypeCode.AddRandomCard:
                    case RewardTypeCode.DuplicateCard:
                    case RewardTypeCode.RemoveCard:
                    case RewardTypeCode.UpgradeCard:
                        product = new DefaultUnlockableProduct(rewards[i], shopProductModel, campaignService.Campaign.CorruptionValue, gameDataManager);
                        break;
                    default:
                        throw new NotSupportedException($"Not supported reward type {shopProductModel.Reward.RewardTypeCode}");
                }

                Products.Add(product.Id, product);
            }
        }

        private UnlockableShop(int id, CampaignService campaignService)
        {
            _campaignService = campaignService;
            Id = id;
        }

        public void Buy(Guid productId)
        {
            if (!Products.TryGetValue(productId, out _))
                throw new ApplicationException("Product not found in the shop");

            // The product is unlocked before the price is paid. An unknown id throws before either
            // step.
            Products[productId].Unlock();
            _campaignService.PayCorruption(Products[productId].Price);
        }

        public void EventFinish(IUnlockableProduct product)
        {
            if (product.IsFinished)
                return;

            switch (product.Reward.RewardTypeCode)
            {
                case RewardTypeCode.AddCard:
                case RewardTypeCode.AddRandomCard:
                    // Add rewards need no card choice, so the reward is granted at once.
                    // EventFinished is not called on this path.
                    product.Reward.GetReward();
                    break;
                case RewardTypeCode.DuplicateCard:
                case RewardTypeCode.RemoveCard:
                case RewardTypeCode.UpgradeCard:
                    // With no card selected yet, the product is left unfinished, so the method can
                    // run again after a card is picked.
                    if (product.Reward.SelectedCampaignCardId == null)
                        break;
                    // The card is read from the campaign before GetReward runs, and that instance
                    // is what EventFinished receives.
                    var card = _campaignService.Campaign.Cards[product.Reward.SelectedCampaignCardId.Value];
                    product.Reward.GetReward();
                    product.EventFinished(card);
                    break;
                case RewardTypeCode.EnchantCard:
                    if (product.Reward.SelectedCampaignCardId == null)
                        break;
                    var cardId = product.Reward.SelectedCampaignCardId.Value;
                    var cardToEnchant = _campaignService.Campaign.Cards[cardId];
                    // The cast holds for products built by this shop, since the EnchantCard branch
                    // of both constructors creates an EnchantUnlockableProduct.
                    var enchantProduct = (EnchantUnlockableProduct)product;
                    // When no enchant was chosen, the card is left unchanged, but the product is
                    // still finished.
                    if (enchantProduct.SelectedEnchant != EnchantCode.Undefined)
                        product.Reward.EnchantCard(cardId, enchantProduct.SelectedEnchant);

                    product.EventFinished(cardToEnchant);
                    break;
            }
        }

        private EnchantCode[] GenerateEnchant(int count)
        {
            var enchantCodes = GameDataManager.Instance.Enchants.Values.Where(x => x.ExcludeFromRewards == false).Select(x => x.Code).ToArray();
            // The pool must hold more codes than count: with 4 codes, count 3 passes and count 4
            // throws.
            if (count > enchantCodes.Length - 1)
            {
                throw new IndexOutOfRangeException($"Too few types of enchantments({enchantCodes.Length - 1}) for a given number({count})");
            }
            EnchantCode[] result = new EnchantCode[count];
            List<EnchantCode> list = enchantCodes.Where(x => !_lockedGenerationEnchant.Contains(x)).ToList();
            for (var i = 0; i < count; i++)
            {
                var enchant = EnchantCode.Undefined;
                // Redraws until the code is not Undefined and not already in this result.
                while (enchant == EnchantCode.Undefined || result.Contains(enchant))
                {
                    enchant = list[RandomHelper.TrueRnd.Next(0, list.Count)];
                }

                list.Remove(enchant);
                // Example with pool A, B, C, D and one enchant per call. The first call picks B,
                // leaving A, C, D and locking B. The second picks C, leaving A, D and locking C.
                // The third starts from A, D and picks A, leaving only D, so the list is refilled
                // with all four codes and the locked set is cleared.
                if (list.Count <= 1)
                {
                    list = enchantCodes.ToList();
                    _lockedGenerationEnchant = new HashSet<EnchantCode>();
                }
                else
                {
                    _lockedGenerationEnchant.Add(enchant);
                }

                result[i] = enchant;
            }

            return result;
        }
    }
}
