/*
 * Saves a shop as its id, its shop model code and an array of product snapshots.
 */
using System;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class ShopSaveModel: ISaveModel
    {
        public int Id { get; set; }
        public ShopProductSaveModel[] Products { get; set; }
        public string ShopCode { get; set; }

        public ShopSaveModel()
        {
        }

        public ShopSaveModel(Shop shop)
        {
            Id = shop.Id;
            ShopCode = shop.ShopModel.Code;
            // The array is sized from Products.Count and filled in the collection's enumeration
            // order. Only each entry's Value is saved, so the keys are not kept.
            var productCount = shop.Products.Count;
            Products = new ShopProductSaveModel[productCount];
            
            var counter = 0;
            foreach (var product in shop.Products) 
            {
                Products[counter] = new ShopProductSaveModel(product.Value);
                counter++;
            }
        }
    }
}
