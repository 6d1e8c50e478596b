/*
 * Models a card shop at a campaign node. Its products are either drawn fresh from the node's shop
 * data or rebuilt from a saved state. Buying one hands the card and its price to the campaign
 * service, then marks the product bought. Both internal constructors chain to the private one,
 * which sets the id and campaign service first.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain
{
    public class Shop
    {
        private readonly CampaignService _campaignService;

        public int Id { get; }

        public ShopNodeModel ShopModel { get; }

        public Dictionary<Guid, Product> Products { get; }

        internal Shop(IGameDataManager gameDataManager, CampaignService campaignService)
            : this(campaignService.Campaign.ActiveNode.Id, campaignService)
        {
            var node = campaignService.Campaign.ActiveNode;
            ShopModel = gameDataManager.ShopNodes.GetItem(node.NodeCode);

            // The generator is seeded with the node id, so building a fresh shop for the same node
            // draws the same cards each time.
            var cardsCode = RandomHelper.GetCards(new Random(node.Id), ShopModel.Cards, ShopModel.CardCount, campaignService.Campaign.AvailableCampaignCards, false);
            var productCount = cardsCode.Length;
            Products = new Dictionary<Guid, Product>(productCount);
            for (var i = 0; i < productCount; i++)
            {
                var product = new Product(gameDataManager, cardsCode[i]);
                Products.Add(product.Id, product);
            }
        }

        internal Shop(IGameDataManager gameDataManager, CampaignService campaignService, ShopSaveModel shopSave)
            : this(shopSave.Id, campaignService)
        {
            ShopModel = gameDataManager.ShopNodes.GetItem(shopSave.ShopCode);
            var productCount = shopSave.Products.Length;
            Products = new Dictionary<Guid, Product>(productCount);
            for (var i = 0; i < productCount; i++)
            {
                // Saved product ids are reused as dictionary keys, so ids held elsewhere still
                // match after loading.
                Products.Add(shopSave.Products[i].Id, new Product(gameDataManager, shopSave.Products[i]));
            }
        }

        private Shop(int id, CampaignService campaignService)
        {
            _campaignService = campaignService;
            Id = id;
        }

        public void Buy(Guid productId)
        {
            if (!Products.ContainsKey(productId))
                throw new ApplicationException("Product not found in the shop");

            // The campaign is updated before the product is marked bought. A missing id throws
            // before either step happens.
            _campaignService.AddCardForCorruption(Products[productId].CardModel.Code, Products[productId].Price);
            Products[productId].Buy();
        }
    }
}
