/*
 * Runs a campaign unlockable-shop node. Construction requires the active node to be of that type.
 * It restores the matching save, or builds a new shop and reports its rewards through newRewards.
 * Each change to products, such as buying, choosing an enchant or selecting or clearing a card, is
 * saved together with the campaign.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Services
{
    public class UnlockableShopService
    {
        private readonly ILocalStorage _localStorage;
        private readonly CampaignService _campaignService;

        public static UnlockableShopService Instance { get; set; }

        public UnlockableShop Shop { get; }

        public UnlockableShopService(IGameDataManager gameDataManager, ILocalStorage localStorage,
            CampaignService campaignService, out IEnumerable<Reward> newRewards)
        {
            _localStorage = localStorage;
            _campaignService = campaignService;

            var node = campaignService.Campaign.ActiveNode;

            if (node.Type != ActNodeType.UnlockableShop)
            {
                throw new System.NotSupportedException($"{nameof(UnlockableShopService)}: Invalid node type {node.Type}!");
            }

            var unlockableShopSaveModel =
                _localStorage.Load<UnlockableShopSaveModel>(SaveModelCode.UnlockableShopSaveModel);

            if (unlockableShopSaveModel != null && unlockableShopSaveModel.Id == node.Id)
            {
                Shop = new UnlockableShop(unlockableShopSaveModel, gameDataManager, campaignService);
                newRewards = null;
            }
            else
            {
                Shop = new UnlockableShop(gameDataManager, campaignService);

                // Select is deferred, so this query reads Shop.Products when it is enumerated, not
                // now.
                newRewards = Shop.Products.Select(x => x.Value.Reward);

                Save();
            }
        }

        public void Buy(System.Guid productId)
        {
            // A product the campaign cannot pay for is left unbought and nothing is saved.
            var canPay = _campaignService.Campaign.CanPay(Shop.Products[productId].Price);

            if (canPay)
            {
                Shop.Buy(productId);
                Save();
            }
        }

        public void EnchantOnProductSelected(System.Guid productId, EnchantCode enchant)
        {
            // The cast throws InvalidCastException if the product is not an
            // EnchantUnlockableProduct.
            var product = (EnchantUnlockableProduct) Shop.Products[productId];
            product.SelectedEnchant = enchant;
            Save();
        }

        /// <summary>
        /// Gives the set of campaign card ids preselected across all products, skipping products
        /// with none selected.
        /// </summary>
        public HashSet<System.Guid> GetSelectedProducts()
        {
            return new HashSet<System.Guid>(Shop.Products.Values.Where(x => x.Reward.SelectedCampaignCardId != null)
                .Select(x => x.Reward.SelectedCampaignCardId.Value));
        }

        public void CardOnProductSelected(System.Guid productId, string cardCode, System.Guid? campaignCardId)
        {
            Shop.Products[productId].Reward.PreSelectCard(cardCode, campaignCardId);
            Save();
        }

        public void CardOnProductDeselected(System.Guid productId)
        {
            Shop.Products[productId].Reward.ClearSelectedCard();
            Save();
        }

        public void FinishProducts()
        {
            // Calls EventFinish on every product; the results are saved once after the loop.
            foreach (var product in Shop.Products.Values)
            {
                Shop.EventFinish(product);
            }

            Save();
        }

        private void Save()
        {
            _localStorage.Save(SaveModelCode.UnlockableShopSaveModel, new UnlockableShopSaveModel(Shop));
            // The campaign is saved as well, so shop purchases and campaign state are written
            // together.
            _campaignService.Save(_campaignService.Campaign);
        }
    }
}
