/*
 * Saves an unlockable shop as its id, its shop model code and one UnlockableProductSaveModel per
 * product.
 */
using System;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class UnlockableShopSaveModel : ISaveModel
    {
        public int Id { get; set; }
        public UnlockableProductSaveModel[] Products { get; set; }
        public string ShopCode { get; set; }

        public UnlockableShopSaveModel()
        {
        }

        public UnlockableShopSaveModel(UnlockableShop shop)
        {
            Id = shop.Id;
            ShopCode = shop.ShopModel.Code;
            // The array is sized from Products.Count and filled with each entry's Value in
            // enumeration order; for example, three products fill indexes 0, 1 and 2.
            var productCount = shop.Products.Count;
            Products = new UnlockableProductSaveModel[productCount];

            var counter = 0;
            foreach (var product in shop.Products)
            {
                Products[counter] = new UnlockableProductSaveModel(product.Value);
                counter++;
            }
        }
    }
}
