/*
 * Serves the shop on the campaign's active node. GetActiveShop builds the shop lazily, restores it
 * from storage when the save belongs to that node, caches it and saves it. Buy relies on that
 * cache and finishes the node once every product is sold.
 */
using System.Linq;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Services
{
    public class ShopService
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly ILocalStorage _localStorage;
        private readonly CampaignService _campaignService;

        private Shop _shop;

        public ShopService(IGameDataManager gameDataManager, ILocalStorage localStorage, CampaignService campaignService)
        {
            _gameDataManager = gameDataManager;
            _localStorage = localStorage;
            _campaignService = campaignService;
        }

        /// <summary>
        /// GetActiveShop must have set _shop before this is called.
        /// </summary>
        public void Buy(System.Guid productId)
        {
            _shop.Buy(productId);

            Save(_shop);

            // Each purchase is saved first, so a sold-out shop is persisted before the node
            // finishes.
            if (_shop.Products.All(x => x.Value.IsSold))
            {
                _campaignService.FinishActiveNode();
            }
        }

        public Shop GetActiveShop()
        {
            var node = _campaignService.Campaign.ActiveNode;

            // The cached shop is reused only while the active node is still that shop's node.
            if (_shop != null && node != null && _shop.Id == node.Id)
            {
                return _shop;
            }

            // Gives null rather than throwing when the active node is missing or not a shop.
            if (node == null || node.Type != ActNodeType.Shop)
            {
                return null;
            }

            Shop shop;

            var shopSaveModel = _localStorage.Load<ShopSaveModel>(SaveModelCode.ShopSaveModel);

            if (shopSaveModel != null && shopSaveModel.Id == node.Id)
            {
                shop = new Shop(_gameDataManager, _campaignService, shopSaveModel);
            }
            else
            {
                shop = new Shop(_gameDataManager, _campaignService);
            }

            // Saving here also replaces a save left from an earlier shop node.
            Save(shop);
            _shop = shop;

            return shop;
        }

        private void Save(Shop shop)
        {
            _localStorage.Save(SaveModelCode.ShopSaveModel, new ShopSaveModel(shop));
        }
    }
}
